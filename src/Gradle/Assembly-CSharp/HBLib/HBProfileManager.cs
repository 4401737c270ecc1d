/*
 * A lazily created shared instance times a whole run and named sections inside it. StartProfile
 * clears earlier results and restarts the overall stopwatch. BeginSample and EndSample pair up
 * through a stack, so sections can nest. ShowProfile logs the overall time, then each name's
 * total.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// 耗时统计
/// </summary>
public class HBProfileManager
{
    private static HBProfileManager m_Instance;

    public static HBProfileManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new HBProfileManager();
            }
            return m_Instance;
        }
    }

    private Stopwatch m_Profile = new Stopwatch();
    private Stack<KeyValuePair<string, Stopwatch>> m_Samples = new Stack<KeyValuePair<string, Stopwatch>>();
    private Dictionary<string, long> m_SampleTimes = new Dictionary<string, long>();

    public void StartProfile()
    {
        m_SampleTimes.Clear();
        m_Samples.Clear();
        m_Profile.Reset();
        m_Profile.Start();
    }

    public void EndProfile()
    {
        m_Profile.Stop();
    }

    public void ShowProfile()
    {
        HBLog.Info("profile: " + m_Profile.ElapsedMilliseconds + "ms");
        foreach (KeyValuePair<string, long> item in m_SampleTimes)
        {
            HBLog.Info("  " + item.Key + ": " + item.Value + "ms");
        }
    }

    public void BeginSample(string name)
    {
        m_Samples.Push(new KeyValuePair<string, Stopwatch>(name, Stopwatch.StartNew()));
    }

    public void EndSample()
    {
        if (m_Samples.Count == 0)
        {
            return;
        }
        // The most recent open sample is the one closed; ending with nothing open does nothing.
        KeyValuePair<string, Stopwatch> sample = m_Samples.Pop();
        long time;
        m_SampleTimes.TryGetValue(sample.Key, out time);
        // Times for the same name add up: samples of 12 ms and 30 ms named load show as load:
        // 42ms. Elapsed time is truncated to whole milliseconds.
        m_SampleTimes[sample.Key] = time + sample.Value.ElapsedMilliseconds;
    }
}
