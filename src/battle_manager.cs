using UnityEngine;

/// <summary>
/// Runs the battles of the dungeon and of sealed recipes.
/// </summary>
public class battle_manager : MonoBehaviour {

	/// <summary>
	/// The boss's monster id for the next battle, or 999 when it is no boss.
	/// </summary>
	public int boss_monster = 999;
	/// <summary>
	/// The battle's open sub-panel, such as "eat_food".
	/// </summary>
	public string now_open = string.Empty;
}
