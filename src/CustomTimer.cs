using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

/// <summary>
/// Measures a block of repeated work: <c>using (new CustomTimer(name, count)) { ... }</c> logs the
/// total time and the time of one iteration when the block ends.
/// </summary>
public class CustomTimer : IDisposable
{
    private readonly string _name;
    private readonly int _count;
    private readonly Stopwatch _stopwatch;

    public CustomTimer(string name, int count)
    {
        _name = name;
        _count = count;
        _stopwatch = Stopwatch.StartNew();
    }

    public void Dispose()
    {
        _stopwatch.Stop();
        double total = _stopwatch.Elapsed.TotalMilliseconds;
        Debug.Log(string.Format("{0} finished: {1:0.00} ms total, {2:0.000000} ms per iteration ({3} iterations)", _name, total, total / _count, _count));
    }
}
