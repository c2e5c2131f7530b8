/*
 * Refresh serializes updates on the shared locker: it resets the profiler, runs the subclass's
 * Update hook with the caller's arguments, then stamps lastUpdate; subclasses guard their readers
 * with that same locker.
 */
using System;
using Common.Tools;

namespace XMLInterface {
    public abstract class BaseDataSource {
        protected object locker = new object();
        protected Profiler profiler = new Profiler();

        protected DateTime lastUpdate;
        protected bool isInit = false;

        protected virtual void Update(params object[] list) {}

        public void Refresh(params object[] list) {
            lock (locker) {
                profiler.Reset();
                Update(list);
                lastUpdate = DateTime.Now;
                double elapsed = profiler.Elapsed();
            }
        }
    }
}
