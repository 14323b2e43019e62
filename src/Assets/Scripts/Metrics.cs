/*
 * Keeps one Metric per MetricType and creates a zero entry the first time any type is read, set or
 * updated, so lookups never return null and even reads can add entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Metrics
{
    public List<Metric> metrics = new List<Metric>();

    public Metrics() { }

    public Metric GetMetric(MetricType type)
    {
        if (metrics == null)
        {
            metrics = new List<Metric>();
        }
        Metric metric = metrics.Find(m => m.type == type);
        if (metric == null)
        {
            metric = new Metric(type);
            metrics.Add(metric);
        }
        return metric;
    }

    public double GetMetricValue(MetricType type)
    {
        return GetMetric(type).value;
    }

    public void SetMetricValue(MetricType type, double valueToSet)
    {
        GetMetric(type).SetValue(valueToSet);
    }

    /// <returns>the metric's new value</returns>
    public double UpdateMetric(MetricType type, double amountChange)
    {
        // Returns the value after the change; 3 updated by 2 returns 5.
        Metric metric = GetMetric(type);
        metric.UpdateAmount(amountChange);
        return metric.value;
    }
}
