/*
 * Checks equipment from the dungeon box through the restaurant's detail panels. A found piece goes
 * to have_equip_box and marks collect_eq. A full box of six refuses new pieces until one is
 * discarded. The restaurant's status and collection panels show a piece's name, type, aptitude tag
 * and stats.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>equip_manager: found equipment, the detail panels of the restaurant.</summary>
public class EquipmentTests
{
	[Fact]
	public void equipment_found_in_the_dungeon_goes_to_the_box_and_the_collection()
	{
		Game.scene("Main");
		Game.play("wait 2.6");
		var spot = GameObject.Find("Dungeon_G").transform.GetChild(0).gameObject;
		spot.SetActive(true);
		spot.name = "Equip";
		Game.play("send Dungeon_G/Equip get_tap");
		var found = Assert.Single(game_manager.have_equip_box);
		// This depth's equipment is piece 1, 6 or 12, and the found id also sets collect_eq for
		// that piece to 1.
		Assert.Contains(found[0], new[] { 1, 6, 12 });
		Assert.Equal(1, game_manager.collect_eq[found[0]]);
		// The expected name is picked by the id's position: for example, id 6 is at index 1 and
		// gives the second name.
		Assert.Equal(new[] { "銅の剣", "革の鎧", "守りの指輪" }[System.Array.IndexOf(new[] { 1, 6, 12 }, found[0])] + "を手に入れた。", Screen.message());
	}

	[Fact]
	public void a_piece_discarded_from_a_full_box_makes_room_for_the_next_one_found()
	{
		Game.scene("Main");
		// Ids 1 to 6 fill all six slots.
		for (int i = 1; i <= 6; i++) game_manager.have_equip_box.Add(new[] { i, 0 });
		Game.play("wait 1.1");
		GameObject.Find("Dungeon_G/world").transform.GetChild(0).name = "Equip";
		Game.play("send Dungeon_G/world/Equip OnMouseDown");
		Assert.StartsWith("装備ボックスが一杯です。", Screen.message());
		Assert.Equal(6, game_manager.have_equip_box.Count);
		// Discards the second entry, piece 2, which leaves 1, 3, 4, 5, 6 in their old order.
		Game.play("send DungeonManager open_equip_panel", "click equip_content/1", "click EquipManager/equip_detail_panel/Discard");
		Assert.Equal(new[] { 1, 3, 4, 5, 6 }, game_manager.have_equip_box.Select(e => e[0]));
		Assert.Equal("木の槍", Game.text("equip_content/1"));
		// The same world spot is tapped again; with a free slot it now succeeds and the box is
		// back to six.
		Game.play("send Dungeon_G/world/Equip OnMouseDown");
		Assert.Equal(6, game_manager.have_equip_box.Count);
		Assert.EndsWith("を手に入れた。", Screen.message());
	}

	[Fact]
	public void the_status_panel_shows_a_members_equipment_with_its_aptitude()
	{
		Game.scene("Restaurant");
		Game.play("send RestManager open_status_panel", "click status_panel_equip1");
		Assert.Equal("銅の剣", Game.text("RestManager/rest_equip_panel_name"));
		Assert.Equal("武器：剣 [適正]", Game.text("RestManager/rest_equip_panel_type"));
		Assert.Equal("ATK6 ", Game.text("RestManager/rest_equip_panel_status"));
	}

	[Fact]
	public void a_collection_button_shows_that_pieces_details()
	{
		Game.scene("Restaurant");
		Game.play("click equip_collection/7");
		Assert.Equal("鉄の鎧", Game.text("EquipManager/equip_detail_name"));
		Assert.Equal("DF9/ SPD-1", Game.text("EquipManager/equip_detail_status"));
		Game.play("send EquipManager close_equip_panel");
		Assert.Null(GameObject.Find("EquipManager/equip_detail_panel"));
	}
}

/// <summary>
/// Reopening the status panel starts again on the player, not on the companion shown before it
/// closed.
/// </summary>
public class StatusPanelTests
{
	[Fact]
	public void a_reopened_status_panel_starts_on_the_player_whose_aptitude_it_judges()
	{
		Game.scene("Restaurant");
		game_manager.members[0] = 2;
		// next_now_status_choice moves to the companion in members[0], so the aptitude shown is
		// that companion's.
		Game.play("send RestManager open_status_panel", "send RestManager next_now_status_choice", "click status_panel_equip1");
		Assert.Equal("武器：短剣 [適正]", Game.text("RestManager/rest_equip_panel_type"));
		Game.play("send RestManager close_status_panel", "send RestManager open_status_panel", "click status_panel_equip1");
		Assert.Equal("バーネット", Game.text("RestManager/status_panel_name"));
		Assert.Equal("武器：剣 [適正]", Game.text("RestManager/rest_equip_panel_type"));
	}
}
