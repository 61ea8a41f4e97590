/*
 * Holds the live modules: Add constructs, lists and initializes a module with this world, lookups
 * return the first module of the requested type, and removal disposes modules as they leave.
 */
using System.Collections.Generic;

namespace Features.Modules
{
    public class World
    {
        protected GameManager behaviour;

        protected List<AbstractModule> modules = new List<AbstractModule>();

        public IReadOnlyList<AbstractModule> Modules => modules;

        public World(GameManager behaviour)
        {
            this.behaviour = behaviour;
        }

        public void Add<T>() where T : AbstractModule, new()
        {
            var module = new T();

            // The module is listed before Initialize, so its CreateModule can already find it
            // through GetModule.
            modules.Add(module);

            module.Initialize(this);
        }

        public void Remove<T>() where T : AbstractModule
        {
            if (HasModule(out T module))
            {
                modules.Remove(module);

                module.Dispose();
            }
        }

        public void RemoveAll()
        {
            // The modules are disposed, then the list is emptied.
            modules.ForEach(module => module.Dispose());
            modules.Clear();
        }

        /// <summary>
        /// Matches in insertion order, so a base type returns its earliest registered subclass;
        /// null when nothing matches.
        /// </summary>
        public T GetModule<T>() where T : AbstractModule
        {
            foreach (var item in modules)
            {
                if (item is T module)
                {
                    return module;
                }
            }

            return null;
        }

        public bool HasModule<T>(out T component) where T : AbstractModule
        {
            foreach (var item in modules)
            {
                if (item is T module)
                {
                    component = module;

                    return true;
                }
            }

            component = null;

            return false;
        }

        public void Dispose()
        {
            RemoveAll();
        }
    }
}
