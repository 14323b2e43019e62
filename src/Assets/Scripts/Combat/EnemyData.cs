/*
 * Holds the data that defines one enemy kind: its combat settings, rewards, drops, skills, status
 * effects, elemental resistances and minion ids. Elemental resistances are stored sparsely.
 * AttachElementalProperties keeps only values other than 1, and GetElementalResistanceValue treats
 * any element with no entry as 1, so both rely on 1 meaning neutral. GetRandomMinion draws from
 * minionID.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyData
{
    public int id = 0;

    public string name;
    public string desc;

    public EnemyType enemyType;
    public EnemyFamily family;
    public Element attackElement;

    public DamageType damageType = DamageType.physical;
    public Stats damageStat;

    public double baseExpReward = 1;
    public double baseMulletsReward = 1;
 
    //Normal enemy properties
    public int attacks = 1;
    public int attackTargets = 1;
    public float attackSpeed = 0.6f;
    public float damage = 1;
    public float damageVariance = 0.1f;
    public float block = 1;
    public float blockVariance = 0.1f;
    public float splashChance = 0.02f;
    public float deflectChance = 0.02f;
    public double maxHPmult = 1;
    public double atkMult = 1;
    public double defMult = 1;
    public double intMult = 1;
    public double sptMult = 1;
    public double agiMult = 1;
    public double perMult = 1;
    public double lukMult = 1;
    public double aptMult = 1;
    public double mulMult = 1;
    public float rezTime;

    public Droptables dropTable = new Droptables();

	public List<int> skillId = new List<int>();
    public List<SpecialProperty> specialProperties = new List<SpecialProperty>();
    public List<StatusEffect> defaultStatusEffects = new List<StatusEffect>();
    public List<ElementalProperty> elementalProperties = new List<ElementalProperty>();

	public float fleeChance = 0;

	public bool buffer = false;
	public bool aoe = false;

    public bool hasButt = true;

    public List<int> minionID = new List<int>();

    /// <summary>
    /// Only id is set here; every other field keeps its initializer default (one attack, damage 1,
    /// every stat multiplier 1) until assigned.
    /// </summary>
    public EnemyData(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// A value of exactly 1 adds nothing, so fire 1.5 with every other element at 1 yields a single
    /// fire entry. Calling again appends to the list rather than replacing entries.
    /// </summary>
    public void AttachElementalProperties(float air, float awesome, float earth, float fire, float holy, float lightning, float pizza, float stupid, float @void, float water)
    {
		if (air != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.air, air));
		}
		if (awesome != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.awesome, awesome));
		}
		if (earth != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.earth, earth));
		}
		if (fire != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.fire, fire));
		}
		if (holy != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.holy, holy));
		}
		if (lightning != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.lightning, lightning));
		}
		if (pizza != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.pizza, pizza));
		}
		if (stupid != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.stupid, stupid));
		}
		if (@void != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.@void, @void));
		}
		if (water != 1)
		{
			elementalProperties.Add(new ElementalProperty(Element.water, water));
		}
	}

    public float GetElementalResistanceValue(Element element)
    {

		// Find returns the first match, so if an element was attached twice, the earlier entry is
		// the one used.
		ElementalProperty res = elementalProperties.Find(resist => resist.element == element);

		if (res == null)
		{
			// No entry means the element was passed as 1 to AttachElementalProperties, so the
			// neutral 1 is returned.
			return 1;
		}


		return res.GetEffectiveValue();
	}

	public int GetRandomMinion()
	{
		// minionID starts as an empty list, so this relies on ids having been added to it first.
		return CustomFunx.GetRandomItemInList(minionID);
	}
}
