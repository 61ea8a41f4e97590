/*
 * Base for modules owned by a World: Initialize stores the world before CreateModule, and
 * subclasses set Loaded once ready.
 */
using System;

namespace Features.Modules
{
    public abstract class AbstractModule : IDisposable
    {
        public bool Loaded { get; protected set; }

        protected World world;

        public virtual void Initialize(World world)
        {
            this.world = world;

            CreateModule();
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        protected abstract void CreateModule();
    }
}
