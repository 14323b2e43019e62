/*
 * A double counter tagged with a MetricType; SetValue overwrites it, while UpdateAmount adds a
 * signed change.
 */
using System;

[Serializable]
public class Metric
{
    public MetricType type;
    public double value;

    public Metric() { }

    public Metric(MetricType type)
    {
        this.type = type;
    }

    public void SetValue(double newValue)
    {
        value = newValue;
    }

    public void UpdateAmount(double amountChange)
    {
        value += amountChange;
    }
}
