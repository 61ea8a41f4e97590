/*
 * Leaves a trail behind the object by recording its position into a LineRenderer whenever it has
 * moved more than pointSpacing from the last recorded point, keeping at most the newest maxPoints
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Features.Player
{
    [RequireComponent(typeof(LineRenderer))]
    public class LineDrawer : MonoBehaviour
    {
        [SerializeField]
        [Range(0.1f, 10)]
        private float pointSpacing = 0.1f; // Расстояние между точками
        private int maxPoints = 500; // Максимальное количество точек

        private List<Vector3> points = new(); // Список точек линии
        private LineRenderer lineRenderer;
        private Vector3 lastPoint;

        void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
            lineRenderer.positionCount = 1; // Изначально только одна точка

            lastPoint = transform.position; // Запоминаем первую точку

            lineRenderer.SetPosition(0, lastPoint);
        }

        void Update()
        {
            // At most one point is added per frame, at the current position, however far the
            // object moved, so a 0.35 jump with spacing 0.1 still adds a single point.
            if (Vector3.Distance(transform.position, lastPoint) > pointSpacing)
            {
                AddPoint();
            }
        }

        private void AddPoint()
        {
            points.Add(transform.position);
            lastPoint = transform.position;

            // Ограничение по количеству точек
            if (points.Count > maxPoints)
            {
                // The oldest point is dropped first, so the trail stays behind the object.
                points.RemoveAt(0);
            }

            lineRenderer.positionCount = points.Count;
            // The whole list is copied to the renderer on every addition.
            lineRenderer.SetPositions(points.ToArray());
        }
    }
}
