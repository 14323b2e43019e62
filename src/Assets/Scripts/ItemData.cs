/*
 * Builds rich-text tooltip strings for items from read-only item fields plus live game state
 * reached through the GameManager argument: inventory, adventure bag and storage counts,
 * blacksmith speed bonuses and global modifiers. The usable and equipment tooltips both call
 * GenerateEffectText to describe combat effects, so that method's wording appears in both. Smaller
 * helpers look up stat mods, property values and slot counts, and wrap the name in size and style
 * tags. Static helpers return equipment ids, drawing on level bands and flags plus the shared
 * craftOnlyEquips, fuseOnlyEquips and expedOnlyRecipe collections.
 */
using System;
using System.Collections.Generic;

public partial class ItemData
{
	/// <summary>
	/// Searched in list order by GetEquipModData, and walked by the equipment tooltip, which skips
	/// the stat already shown in the weapon or shield header.
	/// </summary>
	public readonly List<EquipModData> baseStats;
	public readonly List<ElementalProperty> elementalProperties;
	public readonly DamageType damageType;
	public readonly float attackSpeed;
	public readonly int attacks;
	public readonly int targets;
	/// <summary>
	/// Fractional spread around a stat: a floor of 10 and a ceiling of 20 with variance 0.1 are
	/// shown as +9.0 to +22.0.
	/// </summary>
	public readonly float variance;
	/// <summary>
	/// The equipment tooltip shows this as a splash chance on weapons and as a deflect chance on
	/// shields.
	/// </summary>
	public readonly float splashOrDeflectChance;
	public readonly Rarity rarity;
	/// <summary>
	/// Shown after multiplying by the global itemConsumeChance modifier, so the tooltip reflects
	/// current bonuses.
	/// </summary>
	public readonly float consumeChance;

	//######################Functions#########################

	public float CalcCraftTime(GameManager GM, bool includeBonuses)
	{
		// With bonuses, a craft time of 60 and a craftSpeedBonus of 1.5 give 40; without them the
		// raw time comes back.
		if (includeBonuses)
			return craftTimeRequired / (float)GM.blacksmithMgr.craftSpeedBonus;
		else
			return craftTimeRequired;
	}

	public float CalcFusionTime(GameManager GM, bool includeBonuses)
	{
		// Divides craftTimeRequired by the blacksmith's fusionSpeedBonus instead of its craft
		// bonus; without bonuses the raw time comes back.
		if (includeBonuses)
			return craftTimeRequired / (float)GM.blacksmithMgr.fusionSpeedBonus;
		else
			return craftTimeRequired;
	}

	public string GenerateUsableCostBoxTooltip(GameManager GM, int cost)
	{
		var tooltip = new System.Text.StringBuilder();
		tooltip.AppendLine("<b>" + this.name + "</b>").AppendLine();
		tooltip.Append("<size=12><i>").Append(this.desc).AppendLine("</i></size>").AppendLine();
		var invItem = GM.inventoryMgr.GetSpecificItemFromInventory(id, type);
		// A missing inventory entry becomes a zero-quantity Item, so the text shows 0 and the
		// shortfall check below still works.
		if (invItem == null)
			invItem = new Item(id, 0);
		tooltip.Append("You have ").Append(invItem.quantity.ToString("n0")).AppendLine(" in your inventory");
		var bagItem = GM.inventoryMgr.GetSpecificItemFromBag(id);
		if (bagItem == null)
			bagItem = new Item(id, 0);
		tooltip.Append("You have ").Append(bagItem.quantity.ToString("n0")).AppendLine(" in your adventure bag");
		int storageQty = GM.player.apothecary.GetStoredQty(id);
		tooltip.Append("You have ").Append(storageQty).AppendLine(" in storage");

		// The storage hint appears only when the player's purchase with id 250 has a nonzero
		// purchased count and the inventory holds less than the cost.
		if (GM.player.GetPurchase(250).purchased > 0 && invItem.quantity < cost)
		{
			// Refreshes howMuchRoomForNewItems for this id, which the room check below reads, so
			// this call must come first.
			GM.apothecaryMgr.CalculateInventorySpaceAvailable(id);
			var shortBy = cost - invItem.quantity;
			// With a cost of 10 and 3 in inventory, shortBy is 7: storage of 5 adds no line, while
			// storage of 9 leads on to the room check.
			if (shortBy <= storageQty)
			{
				if (GM.apothecaryMgr.howMuchRoomForNewItems < shortBy)
					tooltip.AppendLine().Append("<color=red>You do not have the inventory space to move the " + shortBy + " required from storage for this cost</color>");
				else
					tooltip.AppendLine().Append("Right click to move " + shortBy + " of these from storage to inventory");
			}
		}

		return tooltip.ToString();
	}

	public string GenerateUsableTooltip(GameManager GM)
	{
		var tooltip = new System.Text.StringBuilder();
		tooltip.AppendLine("<b>" + this.name + "</b>").AppendLine();
		tooltip.Append("<size=14><i>").Append(this.desc).AppendLine("</i></size>").AppendLine();
		tooltip.AppendLine("<b>Effect(s):</b> ");
		// Global effectiveness and duration multipliers are passed in, so effect numbers reflect
		// current bonuses.
		tooltip.AppendLine(GenerateEffectText(GM.GetGlobalModValue(GlobalModTypes.itemEffectiveness, false, ModType.mult), GM.GetGlobalModValue(GlobalModTypes.itemDuration, false, ModType.mult)));

		// Target types other than adversary and ally add no line.
		switch (targetType)
		{
			case TargetType.adversary:
				tooltip.AppendLine("<b>Target Type:</b> Enemies");
				break;
			case TargetType.ally:
				tooltip.AppendLine("<b>Target Type:</b> Allies");
				break;
		}
		if (combatEffects.Count > 0)
		{
			// Only the first effect's target count is read; -1, 1 and 7 have labels, and any other
			// count prints nothing.
			switch (combatEffects[0].targets)
			{
				case -1:
					tooltip.AppendLine("<b>Targets:</b> Random");
					break;
				case 1:
					tooltip.AppendLine("<b>Targets:</b> One");
					break;
				case 7:
					tooltip.AppendLine("<b>Targets:</b> All");
					break;
			}
		}
		tooltip.Append("<b>Use Delay:</b> ").Append(DisplayConversions.Percentage(useSpeed)).AppendLine(" of action time");
		// Base cooldown is divided by the global cooldown modifier: 30 with a modifier of 1.5
		// shows "20.0 seconds".
		tooltip.Append("<b>Cooldown Time:</b> ").Append((useCooldown / GM.GetGlobalModValue(GlobalModTypes.itemItemCooldown)).ToString("n1")).AppendLine(" seconds");
		// A chance of 0.5 with a global modifier of 0.8 gives 0.4, formatted as a percentage with
		// no decimals.
		tooltip.Append("<b>Consumption Chance:</b> ").Append(DisplayConversions.Percentage(consumeChance * GM.GetGlobalModValue(GlobalModTypes.itemConsumeChance), 0));
		tooltip.Append("\n\n<size=11>Values do not account for hero-based usage bonuses</size>");

		return tooltip.ToString();
	}

	public string GenerateCraftEquipTooltip(GameManager GM)
	{
		var tooltip = new System.Text.StringBuilder();
		tooltip.Append("<smallcaps><b>" + this.name + "</b> - ")
			.Append(CustomFunx.GetEquipmentSlotDescription(slot))
			.Append("</smallcaps>").AppendLine(" ");
		tooltip.Append("<size=15><i>").Append(this.desc).AppendLine("</i></size>").AppendLine();
		switch (slot)
		{
			case EquipSlot.weapon:
				// The weapon block is written only when a flat damage mod exists; without one the
				// slot header and description are all that precede the stat list.
				var dmgMod = GetEquipModData(Stats.damage, ModType.flat);
				if (dmgMod != null)
				{
					switch (weaponType)
					{
						case WeaponType.melee:
							tooltip.AppendLine("Weapon Type: <smallcaps>Melee</smallcaps>");
							break;
						case WeaponType.range:
							tooltip.AppendLine("Weapon Type: <smallcaps>Ranged</smallcaps>");
							break;
						case WeaponType.magic:
							tooltip.AppendLine("Weapon Type: <smallcaps>Magic</smallcaps>");
							break;
					}
					tooltip.Append("<smallcaps>")
						.Append("Attacks ").Append(DisplayConversions.ConvertTimesToWords(attacks))
						.Append(" for ").Append(DisplayConversions.FormatDamage(((dmgMod.startFloor + dmgMod.startCeiling) / 2), variance));
					switch (damageType)
					{
						case DamageType.physical:
							// Each damage-type label ends its line, so the element name and the
							// per-level text that follow start a new line.
							tooltip.AppendLine(" physical");
							break;
						case DamageType.magical:
							tooltip.AppendLine(" magical");
							break;
						case DamageType.psionic:
							tooltip.AppendLine(" psionic");
							break;
					}
					if (defaultElement != Element.none)
						tooltip.Append(" ").Append(DisplayConversions.FormatElementString(defaultElement));
					// The per-level gain is computed at common rarity, not at this item's rarity.
					tooltip.Append(" dmg +").Append(dmgMod.GetPerLevelValue(GM, Rarity.common).ToString("n1")).AppendLine(" per lvl</smallcaps>\n");
					tooltip.Append(attackSpeed.ToString("n2")).AppendLine("s attack speed");
					tooltip.Append(DisplayConversions.Percentage(splashOrDeflectChance, 1)).AppendLine(" splash damage chance");
				}
				break;
			case EquipSlot.shield:
				var blockMod = GetEquipModData(Stats.block, ModType.flat);
				if (blockMod != null)
				{
					tooltip.Append("<smallcaps>Blocks ")
						.Append(DisplayConversions.FormatDamage((blockMod.startFloor + blockMod.startCeiling) / 2, variance))
						.Append(" dmg +").Append(blockMod.GetPerLevelValue(GM, Rarity.common).ToString("n1")).AppendLine(" per lvl</smallcaps>\n");
					tooltip.Append(DisplayConversions.Percentage(splashOrDeflectChance, 1)).AppendLine(" deflect damage chance");
				}
				break;
		}
		foreach (var mod in baseStats)
		{
			// Stops the headline damage or block stat from being listed twice.
			if ((mod.stat == Stats.damage && slot == EquipSlot.weapon) || (mod.stat == Stats.block && slot == EquipSlot.shield))
				continue;
			// Damage or block on the other slot shows a plain variance-widened range, and continue
			// skips the generic line built below.
			switch (mod.stat)
			{
				case Stats.damage:
					tooltip.AppendLine("Damage: +" + (mod.startFloor * (1 - this.variance)).ToString("n1") + " - +" + (mod.startCeiling * (1 + this.variance)).ToString("n1"));
					continue;
				case Stats.block:
					tooltip.AppendLine("Block: +" + (mod.startFloor * (1 - this.variance)).ToString("n1") + " - +" + (mod.startCeiling * (1 + this.variance)).ToString("n1"));
					continue;
			}
			// Stats that may not roll get a percentage prefix; chance 1 or more prints none.
			if (mod.chance < 1)
				tooltip.Append(DisplayConversions.Percentage(mod.chance, 0) + " ");
			// This call and the one below differ only in their trailing flags and give the two
			// ends of the range printed as "low - high".
			var value = mod.GetPossibleValue(GM, this, Rarity.common, 0, 0, false, 1, 0, true);
			// Values under 100 keep one decimal and larger ones keep none: 45.25 shows as 45.3,
			// and 150.4 shows as 150.
			if (value < 100)
				tooltip.Append(value.ToString("n1"));
			else
				tooltip.Append(value.ToString("n0"));
			tooltip.Append(" - ");
			value = mod.GetPossibleValue(GM, this, Rarity.common, 0, 0, false, 1, 0, false, true);
			if (value < 100)
				tooltip.Append(value.ToString("n1"));
			else
				tooltip.Append(value.ToString("n0"));
			tooltip.Append(" ").Append(DisplayConversions.StatDisplayText(mod.stat));
			tooltip.Append(" + ").Append(mod.GetPerLevelValue(GM, Rarity.common).ToString("n1")).AppendLine(" per lvl");
		}
		if (this.elementalProperties.Count > 0)
		{
			tooltip.AppendLine("\n<smallcaps>Default Elemental Affinities</smallcaps>");
			foreach (var prop in this.elementalProperties)
			{
				// Null entries in the elemental list are skipped, not dereferenced.
				if (prop == null)
					continue;
				tooltip.Append(DisplayConversions.FormatResistanceValue(prop.GetActualValue(), true, false)).Append(" ").Append(DisplayConversions.FormatElementString(prop.element)).AppendLine(" affinity");
			}
		}
		if (mandatoryProperties.Count > 0)
		{
			int i = 0;
			// The section header is formatted by the item's rarity.
			tooltip.Append("\n").AppendLine(DisplayConversions.FormatRarityString(rarity, "Default Special Properties"));
			foreach (var prop in this.mandatoryProperties)
			{
				tooltip.AppendLine(prop.GenerateTipString());
				i++;
			}
		}
		if (combatEffects.Count > 0)
		{
			tooltip.AppendLine("\n<smallcaps>Triggered Effect</smallcaps>");
			// Text is added only when the first effect inflicts a status, and
			// GenerateEffectText(1, 1) leaves out global modifiers; it still describes every
			// effect in the list.
			if (combatEffects[0].effectType == CombatEffectType.inflictStatus)
			{
				tooltip.Append("Every ").Append(DisplayConversions.FormatTime_D_H_M_S(baseTriggerTime, 2)).Append(" ").Append(GenerateEffectText(1, 1));
			}
		}
		return tooltip.ToString();
	}

	public string GenerateEffectText(double itemEffectivenessModifier, double itemDurationBonus)
	{
		var sb = new System.Text.StringBuilder();
		// Writes one line per effect; cleansePosStatus, drain, flee and any unlisted types add
		// nothing.
		foreach (var effect in this.combatEffects)
		{
			switch (effect.effectType)
			{
				case CombatEffectType.heal:
					// Shows both the percentage of max HP and the flat amount from baseEffect2,
					// each scaled by effectiveness.
					sb.AppendLine("Restores " + DisplayConversions.Percentage((effect.baseEffect * itemEffectivenessModifier)) + " of Max HP or "
						+ DisplayConversions.Production((effect.baseEffect2 * itemEffectivenessModifier), TimePerSettings.none));
					break;
				case CombatEffectType.skillCooldown:
					sb.AppendLine("Reduces all skill cooldowns " + DisplayConversions.Percentage((effect.baseEffect * itemEffectivenessModifier))
						+ " or " + DisplayConversions.Production((effect.baseEffect2 * itemEffectivenessModifier), TimePerSettings.none) + " seconds");
					break;
				case CombatEffectType.cleanseNegStatus:
					sb.AppendLine("Reduces affliction stacks by " + (effect.baseEffect * itemEffectivenessModifier).ToString("n1"));
					break;
				case CombatEffectType.damage:
					sb.AppendLine("Deals damage equal to " + DisplayConversions.Percentage((effect.baseEffect * itemEffectivenessModifier))
						+ " of Max HP or " + DisplayConversions.Production((effect.baseEffect2 * itemEffectivenessModifier), TimePerSettings.none));
					break;
				case CombatEffectType.bomb:
					sb.AppendLine("After " + effect.delay.ToString("n1") + " seconds, deals damage equal to " + DisplayConversions.Percentage((effect.baseEffect * itemEffectivenessModifier))
						+ " of Max HP or " + DisplayConversions.Production((effect.baseEffect2 * itemEffectivenessModifier), TimePerSettings.none));
					break;
				case CombatEffectType.delay:
					sb.AppendLine("Delays enemy actions by " + DisplayConversions.Production((effect.baseEffect * itemEffectivenessModifier), TimePerSettings.none) + " seconds");
					break;
				case CombatEffectType.inflictStatus:
					sb.AppendLine("Applies " + (effect.baseEffect * itemEffectivenessModifier).ToString("n1") + " stacks of " + effect.statusEffToApply.ToString());
					break;
				case CombatEffectType.buff:
					string duration;
					// A nonzero battle count is scaled by effectiveness, not duration, and rounded
					// by Convert.ToInt32, which rounds halves to even; otherwise seconds are
					// scaled by the duration bonus.
					if (effect.buff.battlesRemaining > 0)
						duration = Convert.ToInt32(effect.buff.battlesRemaining * itemEffectivenessModifier) + " battles";
					else
						duration = (effect.buff.buffDuration * itemDurationBonus).ToString("n0") + " seconds";

					// A modAmount below 1 is worded as a decrease, and 1 or more as an increase.
					if (effect.buff.modAmount < 1)
					{
						// For miasma, the buff fields mean other things: buffDuration times
						// effectiveness gives stacks, modAmount gives the chance, and
						// battlesRemaining times the duration bonus, floored, gives battles; 2
						// stacks at 1.5 gives 3.0, and 5 battles at 1.3 gives 6.
						if (CustomFunx.IsMiasma(effect.buff.buff))
						{
							var powerMod = effect.buff.buffDuration * (float)itemEffectivenessModifier;
							var chanceMod = effect.buff.modAmount;
							var durMod = Convert.ToInt32(Math.Floor(effect.buff.battlesRemaining * itemDurationBonus));

							sb.AppendLine("Enemies will have a " + DisplayConversions.Percentage(chanceMod)
							+ " chance to start combat with " + powerMod.ToString("n1") + " stacks"
							+ " of " + DisplayConversions.SpawnDisplay(effect.buff.buff) + " for the next " + durMod.ToString() + " battles");
						}
						else
						{
							// The reduction shown is one minus what FlipValue returns for
							// modAmount and the effectiveness modifier.
							var signifReduction = DisplayConversions.Percentage(1 - CustomFunx.FlipValue(effect.buff.modAmount, itemEffectivenessModifier), 1);
							sb.AppendLine("Decreases " + CustomFunx.GetGlobalModDescription(effect.buff.buff) + " by " + signifReduction + " for " + duration);
						}
					}
					else
					{
						// Only the part above 1 is scaled: a modAmount of 1.2 at effectiveness 1.5
						// gives 0.3, shown as 30%.
						var signifBoost = DisplayConversions.Percentage((effect.buff.modAmount - 1) * itemEffectivenessModifier, 1);
						sb.AppendLine("Increases " + CustomFunx.GetGlobalModDescription(effect.buff.buff) + " by " + signifBoost + " for " + duration);
					}
					break;
				case CombatEffectType.resurrect:
					// Effectiveness shrinks the distance from 1 by its square root: baseEffect 0.5
					// at effectiveness 4 gives -0.5 / 2 + 1 = 0.75.
					var resurrectOnActionGaugePercent = (effect.baseEffect - 1) / Math.Sqrt(itemEffectivenessModifier) + 1;
					sb.AppendLine("Brings a dead hero back to life with their action guage and all skill cooldowns set to " + DisplayConversions.Xmult(resurrectOnActionGaugePercent, 2) + " of normal");
					break;
				case CombatEffectType.cleansePosStatus:
					break;
				case CombatEffectType.drain:
					break;
				case CombatEffectType.flee:
					break;
			}
		}
		return sb.ToString();
	}

	public string GenerateMaterialTooltip(GameManager GM)
	{
		var tooltip = new System.Text.StringBuilder();
		// The count stays 0 when the item is not in inventory.
		int qty = 0;
		var item = GM.inventoryMgr.GetSpecificItemFromInventory(this.id, this.type);
		if (item != null)
			qty = item.quantity;
		tooltip.AppendLine("<b><smallcaps>" + DisplayConversions.FormatRarityString(rarity, this.name) + "</smallcaps></b>");
		tooltip.Append("<size=16><i>").Append(this.desc).AppendLine("</i></size>");
		tooltip.Append("\nYou own ").Append(qty);
		return tooltip.ToString();
	}

	public string GenerateSpecialTooltip(GameManager GM)
	{
		var tooltip = new System.Text.StringBuilder();
		int qty = 0;
		// Looks the item up as ItemType.special, whatever this item's own type is.
		var item = GM.inventoryMgr.GetSpecificItemFromInventory(this.id, ItemType.special);
		if (item != null)
			qty = item.quantity;
		tooltip.AppendLine("<b><smallcaps>" + DisplayConversions.FormatRarityString(rarity, this.name) + "</smallcaps></b>\n");
		tooltip.AppendLine(this.desc);
		tooltip.Append("\nYou own ").Append(qty);
		return tooltip.ToString();
	}

	public EquipModData GetEquipModData(Stats stat, ModType modType)
	{
		// Returns the first mod in list order that matches both stat and type, or null; the
		// tooltip callers check for null.
		foreach (var mod in baseStats)
		{
			if (mod.stat == stat && mod.type == modType)
				return mod;
		}
		return null;
	}

	public int GetMaxPossibleSlots()
	{
		// Guaranteed slots plus one per optional chance entry: 2 guaranteed slots and 3 entries
		// give 5.
		return guaranteedPropertySlots + optionalSlotChance.Length;
	}

	public double GetBaseUpgradeValue(GlobalModTypes bonusType)
	{
		// Mandatory properties are searched before optional ones, and the first match wins; 0 is
		// returned when neither has the bonus.
		foreach (var prop in mandatoryProperties)
		{
			if (prop.bonus == bonusType)
				return prop.value;
		}
		foreach (var prop in optionalProperties)
		{
			if (prop.bonus == bonusType)
				return prop.value;
		}
		return 0;
	}

	public string GetFormattedNameString(int size, bool underline = false, bool bold = false, bool italics = false)
	{
		string value;
		// Size is the innermost tag, then underline and bold, with italics outermost: bold plus
		// italics at size 12 gives <i><b><size=12>name</size></b></i>.
		value = "<size=" + size + ">" + this.name + "</size>";
		if (underline)
			value = "<u>" + value + "</u>";
		if (bold)
			value = "<b>" + value + "</b>";
		if (italics)
			value = "<i>" + value + "</i>";
		return value;
	}

	public static int GetFusionEquipID(double rarityBonus, double levelBonus)
	{
		CustomFunx.GetRandomNumber(0, rarityBonus * levelBonus);
		// The id returned is a random pick from fuseOnlyEquips.
		return CustomFunx.GetRandomItemInList(fuseOnlyEquips);
	}

	public static int GetEmblemId(Rarity rarity)
	{
		int value;
		// Each rarity maps to its own id from 10000 to 10009; a rarity not listed gets 10000, the
		// same as crappy.
		switch (rarity)
		{
			case Rarity.crappy:
				value = 10000;
				break;
			case Rarity.common:
				value = 10001;
				break;
			case Rarity.uncommon:
				value = 10002;
				break;
			case Rarity.rare:
				value = 10003;
				break;
			case Rarity.uber:
				value = 10004;
				break;
			case Rarity.epic:
				value = 10005;
				break;
			case Rarity.legendary:
				value = 10006;
				break;
			case Rarity.mythic:
				value = 10007;
				break;
			case Rarity.divine:
				value = 10008;
				break;
			case Rarity.awesome:
				value = 10009;
				break;
			default:
				value = 10000;
				break;
		}
		return value;
	}

	public static List<int> GetEquipIdList(double levelLow, double levelHigh, bool all = false, bool onlyCraftable = false, bool skipOnlyCraftable = false, bool includeFuseOnly = false)
	{
		var ids = new List<int>();
		// The base set is added whenever levelLow is 1 or lower, whatever levelHigh is.
		if (levelLow <= 1 || all)
		{
			ids.AddRange(new List<int>() { 1, 100, 101, 102, 103, 104, 105 });
		}
		if (all)
		{
			ids.AddRange(new List<int>() { 99999 });
		}
		// Each band is added when its level falls inside the inclusive range, so levelLow 3 and
		// levelHigh 5 pick bands 3, 4 and 5; ids inside the onlyCraftable check are left out when
		// onlyCraftable is set, unless all is set.
		if ((levelLow <= 1.5 && levelHigh >= 1.5) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 120, 121 });
			}
		}
		if ((levelLow <= 2 && levelHigh >= 2) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 2 });
			}
		}
		if ((levelLow <= 3 && levelHigh >= 3) || all)
		{
			ids.AddRange(new List<int>() { 110, 111, 112, 113, 114, 115, 116, 117, 118 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 119 });
			}
		}
		if ((levelLow <= 4 && levelHigh >= 4) || all)
		{
			ids.AddRange(new List<int>() { 130, 131, 132, 133, 134, 135, 136, 137, 138 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 4, 139, 140 });
			}
		}
		if ((levelLow <= 5 && levelHigh >= 5) || all)
		{
			ids.AddRange(new List<int>() { 160, 161, 162, 163, 164, 165, 166, 167, 168 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 5, 169, 170 });
			}
		}
		if ((levelLow <= 6 && levelHigh >= 6) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 6 });
			}
		}
		if ((levelLow <= 7 && levelHigh >= 7) || all)
		{
			ids.AddRange(new List<int>() { 190, 191, 192, 193, 194, 195, 196, 197, 198 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 7, 199, 200, 201, 202 });
			}
		}
		if ((levelLow <= 8 && levelHigh >= 8) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 8 });
			}
		}
		if ((levelLow <= 9 && levelHigh >= 9) || all)
		{
			ids.AddRange(new List<int>() { 210, 211, 212, 213, 214, 215, 216, 217, 218 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 9, 219, 220, 221, 222 });
			}
		}
		if ((levelLow <= 10 && levelHigh >= 10) || all)
		{
			ids.AddRange(new List<int>() { 8150 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 10 });
			}
		}
		if ((levelLow <= 11 && levelHigh >= 11) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 11 });
			}
		}
		if ((levelLow <= 12 && levelHigh >= 12) || all)
		{
			ids.AddRange(new List<int>() { 230, 231, 232, 233, 234, 235, 236, 237, 238, 8160 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 12, 239, 240, 241, 242 });
			}
		}
		if ((levelLow <= 13 && levelHigh >= 13) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 13 });
			}
		}
		if ((levelLow <= 14 && levelHigh >= 14) || all)
		{
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 14 });
			}
		}
		if ((levelLow <= 15 && levelHigh >= 15) || all)
		{
			ids.AddRange(new List<int>() { 250, 251, 252, 253, 254, 255, 256, 257, 258 });
			if (!onlyCraftable || all)
			{
				ids.AddRange(new List<int>() { 15, 259, 260, 261, 262 });
			}
		}
		// Craft-only ids are appended when onlyCraftable is set, unless skipOnlyCraftable holds
		// them back; all always adds them.
		if ((onlyCraftable && !skipOnlyCraftable) || all)
		{
			ids.AddRange(craftOnlyEquips);
		}
		// Fuse-only ids come only on request or with all.
		if (includeFuseOnly || all)
		{
			ids.AddRange(fuseOnlyEquips);
		}

		return ids;
	}

	public static List<int> GetExpedOnlyList()
	{
		var ids = new List<int>();
		// Builds a new list entry by entry, so changing the result does not change
		// expedOnlyRecipe.
		foreach (var id in expedOnlyRecipe)
		{
			ids.Add(id);
		}
		return ids;
	}
}
