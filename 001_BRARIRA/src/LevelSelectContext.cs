/*
 * Binds the level-select context to UIType.LevelSelect through the base constructor.
 */
using UnityEngine;

public class LevelSelectContext : BaseContext
{
	public LevelSelectContext() : base(UIType.LevelSelect){}
}
