/// <summary>
/// Byte-backed list of every tile kind the level editor places. Each member has an explicit number
/// from 0 to 172, so reordering lines never changes a value. Members fall into families such as
/// terrain, vines, pits, barriers, chests, hazards, ladders, tunnels, cave backing and spikes. A
/// family's numbers are not always one contiguous run. A byte holds up to 255, so 83 more values
/// fit after 172.
/// </summary>
public enum TileClassification : byte
{
	terrain_ground=0,
	terrain_ground_leftCap=1,
	terrain_ground_rightCap=2,
	terrain_wall_rightCap=3,
	terrain_wall_leftCap=4,
	terrain_wall=5,
	terrain_wall_rightEdge=6,
	terrain_wall_leftEdge=7,
	terrain_wall_bottomEdge=8,
	terrain_wall_leftCorner=9,
	terrain_wall_rightCorner=10,
	terrain_tower_base=11,
	terrain_tower_cap=12,
	terrain_tower_middle=13,
	/// <summary>
	/// No member has the value 14, so a byte 14 cast to this type has no name and Enum.IsDefined
	/// reports false for it.
	/// </summary>
	terrain_groundWall_leftCap_rightCap=15,
	terrain_groundWall_rightCap_rightEdge=16,
	terrain_groundWall_leftCapCorner=17,
	/// <summary>
	/// Value 18 is also unused, sitting between 17 and 19.
	/// </summary>
	terrain_groundWall_leftCap_leftEdge=19,
	terrain_groundWall_rightCapCorner=20,
	terrain_ground_twoSided_leftCap=21,
	terrain_ground_twoSided_middle=22,
	terrain_ground_twoSided_rightCap=23,
	terrain_ground_twoSided_single=24,
	terrain_ground_oneSided_leftCap=25,
	terrain_ground_oneSided_middle=26,
	terrain_ground_oneSided_rightCap=27,
	terrain_ground_oneSided_single=28,
	vines_bottom=29,
	vines_bottomLeft=30,
	vines_bottomRight=31,
	vines_center=32,
	vines_leftBottomRightEdge=33,
	vines_leftEdge=34,
	vines_leftRightEdge=35,
	vines_leftTopRightEdge=36,
	vines_rightEdge=37,
	vines_single=38,
	vines_topBottomEdge=39,
	vines_topCenter=40,
	vines_topLeft=41,
	vines_topLeftBottomEdge=42,
	vines_topRight=43,
	vines_topRightBottomEdge=44,
	/// <summary>
	/// The pitHazard family, 45 to 48, is separate from the hazardPit family that starts at 92.
	/// </summary>
	pitHazard_top=45,
	pitHazard_center=46,
	pitHazard_bottom=47,
	pitHazard_single=48,
	barrier_breakable=49,
	barrier_locked_dinky=50,
	barrier_locked_fancy=51,
	barrier_exploding=52,
	barrier_switchable=53,
	chest_unlocked=54,
	chest_locked_dinky=55,
	chest_locked_fancy=56,
	hazard_wallSpike=57,
	hazard_standardSpike=58,
	hazard_spikeProjectile=59,
	hazard_fallingRock=60,
	/// <summary>
	/// Hidden terrain starts here at 61 and runs to 85, but more hidden members sit at 91, 115 to
	/// 118 and 129 to 136, so no single numeric range can test for a hidden tile.
	/// </summary>
	terrain_ground_hidden=61,
	terrain_ground_leftCap_hidden=62,
	terrain_ground_rightCap_hidden=63,
	terrain_wall_rightCap_hidden=64,
	terrain_wall_leftCap_hidden=65,
	terrain_wall_hidden=66,
	terrain_wall_rightEdge_hidden=67,
	terrain_wall_leftEdge_hidden=68,
	terrain_wall_bottomEdge_hidden=69,
	terrain_wall_leftCorner_hidden=70,
	terrain_wall_rightCorner_hidden=71,
	terrain_tower_base_hidden=72,
	terrain_tower_cap_hidden=73,
	terrain_tower_middle_hidden=74,
	terrain_groundWall_leftCap_hidden=75,
	terrain_groundWall_leftCap_rightCap_hidden=76,
	terrain_groundWall_leftCap_rightEdge_hidden=77,
	terrain_groundWall_leftCapCorner_hidden=78,
	terrain_groundWall_rightCap_hidden=79,
	terrain_groundWall_rightCap_leftEdge_hidden=80,
	terrain_groundWall_rightCapCorner_hidden=81,
	terrain_ground_twoSided_leftCap_hidden=82,
	terrain_ground_twoSided_middle_hidden=83,
	terrain_ground_twoSided_rightCap_hidden=84,
	terrain_ground_twoSided_single_hidden=85,
	hazard_SpringLauncher=86,
	/// <summary>
	/// Ladder pieces span 87 to 89 here, with ladder_single far away at 172, so a range check of 87
	/// to 89 misses the single ladder.
	/// </summary>
	ladder_top=87,
	ladder_middle=88,
	ladder_bottom=89,
	terrain_groundWall_twoSided_leftCap_rightCap=90,
	terrain_groundWall_twoSided_leftCap_rightCap_hidden=91,
	/// <summary>
	/// hazardPit members run from 92 to 105 and continue at 108 to 110, after two groundWall
	/// values.
	/// </summary>
	hazardPit_single=92,
	hazardPit_twoSided_topRight=93,
	hazardPit_twoSided_topCenter=94,
	hazardPit_twoSided_topLeft=95,
	hazardPit_bottomRight=96,
	hazardPit_bottomCenter=97,
	hazardPit_bottomLeft=98,
	hazardPit_rightEdge=99,
	hazardPit_center=100,
	hazardPit_leftEdge=101,
	hazardPit_topLeft=102,
	hazardPit_topCenter=103,
	hazardPit_topRight=104,
	hazardPit_twoSided_single=105,
	terrain_groundWall_leftCapBottomEdge=106,
	terrain_groundWall_rightCapBottomEdge=107,
	hazardPit_towerCap=108,
	hazardPit_towerCenter=109,
	hazardPit_towerBottom=110,
	terrain_tunnel_single=111,
	terrain_tunnel_leftEdge=112,
	terrain_tunnel_center=113,
	terrain_tunnel_rightEdge=114,
	terrain_groundWall_leftCap_leftEdge_hidden=115,
	terrain_groundWall_rightCap_rightEdge_hidden=116,
	terrain_groundWall_leftCapBottomEdge_hidden=117,
	terrain_groundWall_rightCapBottomEdge_hidden=118,
	/// <summary>
	/// Members 119 to 128 have hidden counterparts at 129 to 136, except 123 and 124, whose hidden
	/// forms are 75 and 79.
	/// </summary>
	terrain_twoSided_rightCap=119,
	terrain_twoSided_leftCap=120,
	terrain_twoSided_middle=121,
	terrain_ground_middle=122,
	terrain_groundWall_leftCap=123,
	terrain_groundWall_rightCap=124,
	terrain_twoSided_middle_rightCap=125,
	terrain_twoSided_middle_leftCap=126,
	terrain_ground_middle_rightCap=127,
	terrain_ground_middle_leftCap=128,
	terrain_twoSided_rightCap_hidden=129,
	terrain_twoSided_leftCap_hidden=130,
	terrain_twoSided_middle_hidden=131,
	terrain_ground_middle_hidden=132,
	terrain_twoSided_middle_rightCap_hidden=133,
	terrain_twoSided_middle_leftCap_hidden=134,
	terrain_ground_middle_rightCap_hidden=135,
	terrain_ground_middle_leftCap_hidden=136,
	/// <summary>
	/// Cave backing uses sixteen members, 137 to 152, covering every edge, cap, corner and single
	/// shape.
	/// </summary>
	terrain_caveBacking_topLeft=137,
	terrain_caveBacking_topEdge=138,
	terrain_caveBacking_topRight=139,
	terrain_caveBacking_leftEdge=140,
	terrain_caveBacking_center=141,
	terrain_caveBacking_rightEdge=142,
	terrain_caveBacking_bottomLeft=143,
	terrain_caveBacking_bottomEdge=144,
	terrain_caveBacking_bottomRight=145,
	terrain_caveBacking_leftCap=146,
	terrain_caveBacking_horizontal=147,
	terrain_caveBacking_rightCap=148,
	terrain_caveBacking_topCap=149,
	terrain_caveBacking_vertical=150,
	terrain_caveBacking_bottomCap=151,
	terrain_caveBacking_single=152,
	terrain_oneSided_leftCap_spiked=153,
	terrain_oneSided_middle_spiked=154,
	terrain_oneSided_rightCap_spiked=155,
	terrain_oneSided_single_spiked=156,
	/// <summary>
	/// Spike hazard shapes fill 157 to 171, fifteen members in all.
	/// </summary>
	spike_hazard_leftCap=157,
	spike_hazard_rightCap=158,
	spike_hazard_bottomCap=159,
	spike_hazard_topCap=160,
	spike_hazard_bottomLeftCorner=161,
	spike_hazard_bottomRightCorner=162,
	spike_hazard_topLeftCorner=163,
	spike_hazard_topRightCorner=164,
	spike_hazard_leftEdge=165,
	spike_hazard_rightEdge=166,
	spike_hazard_topEdge=167,
	spike_hazard_bottomEdge=168,
	spike_hazard_center=169,
	spike_hazard_horizontal=170,
	spike_hazard_vertical=171,
	/// <summary>
	/// ladder_single holds the highest value, 172, so a new member needs an unused number no
	/// greater than 255.
	/// </summary>
	ladder_single=172
}
