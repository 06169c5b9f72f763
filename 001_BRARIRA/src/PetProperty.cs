/*
 * Holds one pet's configuration; the lists are per-level tables read at level minus one.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetProperty
{
	public int itemId;
	public int petId;
	public string petName;
	public int hpBase;
	public int hpMax;
	public List<int> petPower=new List<int>();
	public List<int> petHp=new List<int>();
	public List<int> petAttack=new List<int>();
	public List<int> addPercent=new List<int>();

}
