/*
 * Times named code sections with the Windows high-resolution performance counter and keeps
 * statistics for each name. StopwatchManager is a lazily created singleton that owns a dictionary
 * of Stopwatch records keyed by name. StartAStopwatch stores a counter reading.
 * StopTheFuckingWatch reads the counter again and passes both readings, plus the counter
 * frequency, to Stopwatch.Stop. Stop turns the tick difference into seconds and updates the last,
 * minimum, maximum, average and warning statistics. SetStopWatch sets a warm-up period and a
 * warning threshold for a name, and WriteRecord writes every record to an XML file as one element
 * per name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;
/// <summary>
/// One named timer: the counter reading taken when it was started, plus statistics in seconds over
/// the measurements that count after warm-up.
/// </summary>
class Stopwatch
{
    private string m_stringName;
    private ulong m_iCurrentCount;
    private double m_dTotalTime;
    private ulong m_iCountTimes;
    private double m_dAvgTime;
    private double m_dLastStopTime;
    private double m_dMaxTime;
    private double m_dMaxTimeOccourTime;
    private ulong m_iMaxTimeOccourMem;
    /// <summary>
    /// Starts at double.MaxValue so the first counted measurement always becomes the minimum; if
    /// nothing is ever counted it stays at MaxValue, which becomes infinity when WriteRecord casts
    /// it to float.
    /// </summary>
    private double m_dMinTime = double.MaxValue;
    private bool m_bStarted;

    /// <summary>
    /// Warm-up length in seconds; m_dInitTimeCheck holds the seconds since creation as measured at
    /// the latest warm-up stop.
    /// </summary>
    private double m_dInitTime;
    private double m_dInitTimeCheck;

    /// <summary>
    /// Counter reading taken when the record was created; both the warm-up check and the time of
    /// the maximum are measured from it.
    /// </summary>
    private ulong m_iInitTimeCount;
    private ulong m_iStopTimes;

    private double m_dMaxWarring;
    private ulong m_iMaxWarringTimes;

    public System.String Name
    {
        get
        {
            return m_stringName;
        }
    }
    public double LastStopTime
    {
        get
        {
            return m_dLastStopTime;
        }
    }
    public double AvgTime
    {
        get
        {
            return m_dAvgTime;
        }
    }
    public double MaxTime
    {
        get
        {
            return m_dMaxTime;
        }
    }
    public double MaxOccourTime
    {
        get
        {
            return m_dMaxTimeOccourTime;
        }
    }
    public double MaxTimeOccourMem
    {
        get
        {
            return m_iMaxTimeOccourMem;
        }
    }
    public double MinTime
    {
        get
        {
            return m_dMinTime;
        }
    }
    public double InitTime
    {
        set
        {
            m_dInitTime = value;
        }
    }
    public ulong StopTimes
    {
        get
        {
            return m_iStopTimes;
        }
    }
    public double MaxWarring
    {
        get
        {
            return m_dMaxWarring;
        }
    }
    public ulong MaxWarringTimes
    {
        get
        {
            return m_iMaxWarringTimes;
        }
    }

    public Stopwatch(string name, ulong initTimeCount)
    {
        this.m_stringName = name;
        this.m_iInitTimeCount = initTimeCount;
    }
    public void Set(double initTime, double maxWarring)
    {
        m_dInitTime = initTime;
        m_dMaxWarring = maxWarring;
    }
    public void Start(ulong currentCount)
    {
        m_bStarted = true;
        m_iCurrentCount = currentCount;
    }
    /// <summary>
    /// Converts ticks to seconds, for example start 1,000,000, stop 1,030,000 at 10,000,000 ticks
    /// per second gives 0.003 s. Warm-up stops return the value without counting it. The check
    /// compares elapsed time before updating it, so with a 2 s warm-up a stop at 1.5 s and a stop
    /// at 2.5 s are both skipped, and counting begins with the stop after that.
    /// </summary>
    public double Stop(ulong currentCount, ulong CPUFreq)
    {
        // A stop without a matching start returns 0 and changes nothing, so a repeated stop
        // reports 0.
        if (!m_bStarted)
            return 0.0f;

        m_bStarted = false;

        m_dLastStopTime = (double)(currentCount - m_iCurrentCount) / (double)CPUFreq;
        if (m_dInitTimeCheck < m_dInitTime)
        {
            m_dInitTimeCheck = (double)(currentCount - m_iInitTimeCount) / (double)CPUFreq;
            return m_dLastStopTime;
        }
        if (m_dLastStopTime > m_dMaxTime)
        {
            m_dMaxTime = m_dLastStopTime;
            // Seconds since creation at which the new maximum was recorded; the next line stores
            // the process working set at that moment, in KB.
            m_dMaxTimeOccourTime = (double)(currentCount - m_iInitTimeCount) / (double)CPUFreq;
            m_iMaxTimeOccourMem = (ulong)System.Diagnostics.Process.GetCurrentProcess().WorkingSet64 / 1024;
        }
        if(m_dLastStopTime < m_dMinTime)
        {
            m_dMinTime = m_dLastStopTime;
        }
        m_dTotalTime += m_dLastStopTime;
        m_iCountTimes++;
        // The average covers counted measurements only, so warm-up stops are excluded.
        m_dAvgTime = m_dTotalTime / m_iCountTimes;
        // If Set was never called the threshold is 0, so every counted stop counts as a warning;
        // WriteRecord leaves the warning attributes out in that case.
        if (m_dLastStopTime >= m_dMaxWarring)
        {
            m_iMaxWarringTimes++;
        }
        m_iStopTimes++;
        return m_dLastStopTime;
    }
    /// <summary>
    /// Clears the statistics but keeps the warm-up progress, the last stop time, the time and
    /// memory recorded for the maximum, and the started flag.
    /// </summary>
    public void ResetRecord()
    {
        m_dMaxTime = 0.0f;
        m_dMinTime = double.MaxValue;
        m_dTotalTime = 0.0f;
        m_iCountTimes = 0;
        m_dAvgTime = 0.0f;
        m_iStopTimes = 0;
        m_iMaxWarringTimes = 0;
    }
}
/// <summary>
/// Singleton front end that takes the counter readings and routes every call by watch name to its
/// Stopwatch.
/// </summary>
public class StopwatchManager
{
    [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceCounter(out ulong lpPerformanceCount);

    [DllImport("Kernel32.dll")]
    private static extern bool QueryPerformanceFrequency(out ulong lpFrequency);

    private StopwatchManager()
    {
        m_StopwatchDictionary = new Dictionary<string, Stopwatch>();
        // The frequency is read once here and reused for every tick-to-second conversion.
        QueryPerformanceFrequency(out m_CPUFreq);
    }
    //
    private ulong m_CPUFreq;
    private static object m_SyncRoot = new System.Object();
    /// <summary>
    /// Volatile so that the double-checked lock in Instance() sees a fully built instance.
    /// </summary>
    private static volatile StopwatchManager m_Instance;

    private Dictionary<string, Stopwatch> m_StopwatchDictionary;

    public static StopwatchManager Instance()
    {
        if (m_Instance == null)
        {
            lock (m_SyncRoot)
            {
                if (m_Instance == null)
                    m_Instance = new StopwatchManager();
            }
        }
        return m_Instance;
    }

    /// <summary>
    /// Creates the record if it is missing, using the current counter reading as its creation
    /// baseline. Calling it for an existing name changes only the warm-up and threshold and keeps
    /// the baseline.
    /// </summary>
    public void SetStopWatch(string watchName, double initTime, double MaxWarring)
    {
        ulong iTmp;
        QueryPerformanceCounter(out iTmp);
        if (!m_StopwatchDictionary.ContainsKey(watchName))
        {
            Stopwatch sWatch = new Stopwatch(watchName, iTmp);
            m_StopwatchDictionary.Add(watchName, sWatch);
        }
        m_StopwatchDictionary[watchName].Set(initTime, MaxWarring);
    }
    /// <summary>
    /// Unknown names are created on the fly, and starting an already started watch overwrites its
    /// start reading.
    /// </summary>
    public void StartAStopwatch(string watchName)
    {
        ulong iTmp;
        QueryPerformanceCounter(out iTmp);
        if (!m_StopwatchDictionary.ContainsKey(watchName))
        {
            Stopwatch sWatch = new Stopwatch(watchName, iTmp);
            m_StopwatchDictionary.Add(watchName, sWatch);
        }
        m_StopwatchDictionary[watchName].Start(iTmp);
    }
    /// <summary>
    /// An unknown name is registered and NaN is returned without measuring anything; a later stop
    /// without a start then returns 0 from Stop.
    /// </summary>
    public double StopTheFuckingWatch(string watchName)
    {
        ulong iTmp;
        QueryPerformanceCounter(out iTmp);
        if (!m_StopwatchDictionary.ContainsKey(watchName))
        {
            Stopwatch sWatch = new Stopwatch(watchName, iTmp);
            m_StopwatchDictionary.Add(watchName, sWatch);
            return float.NaN;
        }
        return m_StopwatchDictionary[watchName].Stop(iTmp, m_CPUFreq);
    }
    //
    public double GetLastStopTime(string watchName)
    {
        // These getters return NaN for unknown names and, unlike start and stop, never add an
        // entry.
        if (m_StopwatchDictionary.ContainsKey(watchName))
            return m_StopwatchDictionary[watchName].LastStopTime;
        return float.NaN;
    }
    public double GetAvgTime(string watchName)
    {
        if (m_StopwatchDictionary.ContainsKey(watchName))
            return m_StopwatchDictionary[watchName].AvgTime;
        return float.NaN;
    }
    public double GetMaxTime(string watchName)
    {
        if (m_StopwatchDictionary.ContainsKey(watchName))
            return m_StopwatchDictionary[watchName].MaxTime;
        return float.NaN;
    }
    public double GetMinTime(string watchName)
    {
        if (m_StopwatchDictionary.ContainsKey(watchName))
            return m_StopwatchDictionary[watchName].MinTime;
        return float.NaN;
    }
    //
    public void ResetRecord(string watchName)
    {
        // Unknown names are ignored.
        if (m_StopwatchDictionary.ContainsKey(watchName))
            m_StopwatchDictionary[watchName].ResetRecord();
    }
    //
    public void WriteRecord(System.String fileName)
    {
        // Creates or overwrites an indented XML file. Each watch name becomes an element name, so
        // names must be valid XML names or the writer throws.
        XmlWriterSettings settings = new XmlWriterSettings();
        settings.Indent = true;
        using (XmlWriter writer = XmlWriter.Create(fileName, settings))
        {
            writer.WriteStartDocument();
            writer.WriteStartElement("root");
            foreach (KeyValuePair<String, Stopwatch> elem in m_StopwatchDictionary)
            {
                writer.WriteStartElement(elem.Value.Name);
                writer.WriteStartAttribute("StopTimes");
                // XmlWriter.WriteValue has no ulong overload, so counts go through decimal to keep
                // their full range.
                writer.WriteValue((decimal)elem.Value.StopTimes);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("AvgTime");
                // Times are written as float seconds.
                writer.WriteValue((float)elem.Value.AvgTime);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("LastStopTime");
                writer.WriteValue((float)elem.Value.LastStopTime);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("MaxTime");
                writer.WriteValue((float)elem.Value.MaxTime);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("MaxOccourTime");
                writer.WriteValue((float)elem.Value.MaxOccourTime);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("MaxOccourMem");
                writer.WriteValue((decimal)elem.Value.MaxTimeOccourMem);
                writer.WriteEndAttribute();
                writer.WriteStartAttribute("MinTime");
                writer.WriteValue((float)elem.Value.MinTime);
                writer.WriteEndAttribute();
                // The warning attributes are written only when a positive threshold was set.
                if (elem.Value.MaxWarring > 0.0f)
                {
                    writer.WriteStartAttribute("MaxWarring");
                    writer.WriteValue((float)elem.Value.MaxWarring);
                    writer.WriteEndAttribute();
                    writer.WriteStartAttribute("WarringTimes");
                    writer.WriteValue((decimal)elem.Value.MaxWarringTimes);
                    writer.WriteEndAttribute();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
    }
}
