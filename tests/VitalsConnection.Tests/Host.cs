using System;
using System.Collections.Generic;
using System.Threading;
using Melvoria.IQvitals.VitalsConnection;
using Melvoria.IQvitals.VitalsConnection.Messages;
using Xunit;

// The links share static state (the message logger, the BLE connector, the registry), so the tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Joins a VitalsConnection as a host does and records, in order, the states, errors and messages
/// (made with VitalsMessage.Make) that it reports.
/// </summary>
class Host : IDisposable
{
    public readonly VitalsConnection Vitals = new VitalsConnection();
    private readonly Reports _Reports = new Reports();

    public Host(bool demo = true)
    {
        Vitals.ConnectToDemo = demo;
        Vitals.StateChanged += state => _Reports.Add(state);
        Vitals.ReportError += error => _Reports.Add(error);
        Vitals.MessageReceived += msg => _Reports.Add(VitalsMessage.Make(msg));
    }

    /// <summary> Connects and waits for Connecting, then Connected. </summary>
    public Host Connected(int seconds = 5)
    {
        Vitals.Connect();
        WaitFor<ConnectionState>(s => s == ConnectionState.Connecting);
        WaitFor<ConnectionState>(s => s == ConnectionState.Connected, seconds);
        return this;
    }

    /// <summary> The first report of type T after the last one found that passes match, or null. </summary>
    public object Find<T>(Func<T, bool> match, int seconds)
    {
        return _Reports.Find(r => r is T report && (match == null || match(report)), seconds);
    }

    public T WaitFor<T>(Func<T, bool> match = null, int seconds = 5)
    {
        object report = Find(match, seconds);
        Assert.True(report != null, "no " + typeof(T).Name + " as expected within " + seconds + " s");
        return (T)report;
    }

    /// <summary> Sends the message and waits for the reply that passes match. </summary>
    public T Ask<T>(VitalsMessage msg, Func<T, bool> match = null) where T : VitalsMessage
    {
        Vitals.SendMessage(msg.Bytes);
        return WaitFor(match);
    }

    public void Dispose()
    {
        Vitals.Terminate();
    }
}

/// <summary> Reports in the order they arrive, searched forward from the last one found. </summary>
class Reports
{
    private readonly List<object> _Items = new List<object>();
    private int _Next;

    public void Add(object item)
    {
        lock (_Items)
        {
            _Items.Add(item);
            Monitor.PulseAll(_Items);
        }
    }

    /// <summary> Waits for the first report after the last one found that passes match, or null. </summary>
    public object Find(Func<object, bool> match, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        lock (_Items)
        {
            while (true)
            {
                for (; _Next < _Items.Count; _Next++)
                    if (match(_Items[_Next]))
                        return _Items[_Next++];
                TimeSpan left = end - DateTime.Now;
                if (left <= TimeSpan.Zero)
                    return null;
                Monitor.Wait(_Items, left);
            }
        }
    }

    /// <summary> Lists every report so far, for an assertion's message. </summary>
    public override string ToString()
    {
        lock (_Items)
            return string.Join("\n", _Items);
    }
}
