/*
 * Serializable pairing of an integer id with a Skill reference; holds data only.
 */
using UnityEngine;

[System.Serializable]
public class EquippedSkillHolder
{

    public int id;
    public Skill skill;


}
