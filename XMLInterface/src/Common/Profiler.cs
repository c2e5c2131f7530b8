using System.Diagnostics;

namespace Common.Tools
{
    /// <summary>
    /// Замер времени выполнения: Reset запускает отсчёт, Elapsed возвращает миллисекунды с него.
    /// </summary>
    public class Profiler
    {
        private readonly Stopwatch watch = new Stopwatch();

        public void Reset()
        {
            watch.Reset();
            watch.Start();
        }

        public double Elapsed()
        {
            return watch.Elapsed.TotalMilliseconds;
        }
    }
}
