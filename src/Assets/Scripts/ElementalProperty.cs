using UnityEngine;

[System.Serializable]
public class ElementalProperty
{
    // here are defining the effectiveness relative to some base value, be it for armor or weapons!
    public Element element;
    public float value;
    
    public ElementalProperty()
    {
        this.element = Element.none;
        this.value = 1; // base multiplier to this property == no change
    }

    public ElementalProperty(Element element, float value)
    {
        this.element = element;
        this.value = value;
    }

    public void AddToValue(float value)
    {
        if (value > 1)
            value -= 1;

        this.value += value;

    }

    public void ApplyGlobalModifierModifier (GlobalModTypes prop, double value)
    {
        if (!CustomFunx.DoesPropertyMatchElement(element, prop))
            return;

        if (value == 1)
            return;

        if (this.value == 1)
            this.value = (float)value;

        this.value += (float)value;
    }

    public float Enhance (float bonus)
    {
        float mod;
        if (this.value == 0)
            mod = 0.01f;
        else if (this.value > 0)
            mod = 0.01f / Mathf.Pow(1 + this.value, 10);
        else mod = 0.01f / Mathf.Pow(1 + this.value, 8);

        mod *= bonus;
        Debug.Log("Amount is: " + mod + " and bonus is: " + bonus);
        this.value += mod;

        return mod;
    }

    public float GetActualValue()
    {
        return this.value;
    }

    // +20% -> 1.2, -20% -> 0.8333, this allows the positives and negatives to be equal
    public float GetEffectiveValue()
    {
        if (value > 1)
            return value;
        else
            return 1f / (2 - value);
    }


}
