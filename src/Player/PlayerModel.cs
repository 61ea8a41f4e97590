/*
 * Holds the player's tuning values as a shared asset, together with run-time health, death and
 * speed state that Initialize resets at the start of a run. Hit lowers health and raises exactly
 * one event: OnDeath for the blow that takes health to zero or below, OnHit otherwise, and nothing
 * once the player is dead. Speeds are the stored base values scaled by MoveMultiplier, which other
 * components change to slow the player.
 */
using System;
using UnityEngine;

namespace Features.Player
{
    [CreateAssetMenu(fileName = "PlayerModel", menuName = "Scriptable/PlayerModel")]
    public sealed class PlayerModel : ScriptableObject
    {
        [SerializeField, Min(1)]
        [Tooltip("Стартовое здоровье")]
        private int health;

        [Tooltip("Параметр отклика персонажа"), Min(0.1f)]
        public float MoveMultiplier = 1;

        [SerializeField, Min(0.1f)]
        [Tooltip("Стартовая скорость вращения")]
        private float rotationSpeed;

        [SerializeField, Min(0.1f)]
        [Tooltip("Стартовая скорость перемещения")]
        private float moveSpeed;

        [Tooltip("Параметр скорости подъема"), Min(0.1f)]
        public float UpMultiplier = 1f;

        private int currentHealth;

        public int Index { get; set; }

        public int Health 
        { 
            get => currentHealth;
            private set
            {
                if(currentHealth != value)
                {
                    currentHealth = value;

                    // Raised only when the value actually changes.
                    OnHealthChange();
                }
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action OnHealthChange = () => { };
        public event Action OnHit = () => { };
        public event Action OnDeath = () => { };

        public float RotationSpeed => rotationSpeed * MoveMultiplier;
        /// <summary>
        /// Example: a moveSpeed of 10 with MoveMultiplier 0.3 gives 3.
        /// </summary>
        public float MoveSpeed => moveSpeed * MoveMultiplier;

        private bool dead;

        public void Initialize()
        {
            // Set directly, so the reset raises no OnHealthChange.
            currentHealth = health;
            MoveMultiplier = 1f;
            UpMultiplier = 1f;
            Index = PlayerPrefs.GetInt("Index");
            dead = false;
        }

        /// <summary>
        /// Stores and saves the index at once, while the Index property keeps its value until the
        /// next Initialize.
        /// </summary>
        public void Checkpoint(int index)
        {
            PlayerPrefs.SetInt("Index", index);
            PlayerPrefs.Save();
        }

        public void Hit(int val = 1)
        {
            if (dead) return;

            Health -= val;

            if(Health <= 0)
            {
                OnDeath();

                dead = true;

                return;
            }

            OnHit();
        }
    }
}
