// Stand-in for LeanTween (tweening asset, global namespace). Not LeanTween's code: a plain C# stand-in.
// Nothing is animated here: each tween sets its end value at once and returns a descriptor.
using UnityEngine;

public enum LeanTweenType
{
    easeInOutSine,
    easeInBounce,
    easeInOutBounce
}

public class LTDescr
{
    internal LeanTweenType m_Ease;

    public LTDescr setEase(LeanTweenType easeType)
    {
        m_Ease = easeType;
        return this;
    }
}

public static class LeanTween
{
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.position = to;
        return new LTDescr();
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Vector3 p = gameObject.transform.localPosition;
        gameObject.transform.localPosition = new Vector3(p.x, to, p.z);
        return new LTDescr();
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        gameObject.transform.localScale = to;
        return new LTDescr();
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        Vector3 s = gameObject.transform.localScale;
        gameObject.transform.localScale = new Vector3(to, s.y, s.z);
        return new LTDescr();
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        Vector3 s = gameObject.transform.localScale;
        gameObject.transform.localScale = new Vector3(s.x, to, s.z);
        return new LTDescr();
    }
}
