/*
 * Each RoadCell is one tile of the road. It holds what is placed on it and links to the cells that
 * follow it. From a progress of 0 to 1 through the tile it gives the position, facing and
 * direction of travel. A turn tile switches to the pending direction at its middle. The static
 * helpers turn a direction into an angle or a vector, and give the direction reached by turning
 * left or right.
 */
using UnityEngine;
using System.Collections.Generic;

// One tile of the road: its type and direction, where it lies, what is placed on it and the cells that follow it.
public class RoadCell
{
	public enum cellType
	{
		Opening_Tile,
		I_Tile_Switch,
		I_Tile_Tunnel,
		I_Tile_TunnelInterior,
		I_Tile,
		I_Tile_Half_L,
		I_Tile_Half_R,
		I_Tile_Half_Front_L,
		I_Tile_Half_Front_R,
		I_Tile_Half_Rear_L,
		I_Tile_Half_Rear_R,
		I_Tile_Half_Both_L,
		I_Tile_Half_Both_R,
		I_Tile_Half_Wide_L,
		I_Tile_Half_Wide_R,
		I_Tile_Broken,
		I_Tile_Jump,
		I_Tile_JumpDuck,
		I_Tile_Duck,
		L_Tile,
		T_Tile
	}

	public enum cellDirection
	{
		north,
		east,
		south,
		west,
		north_east,
		north_west
	}

	/// <summary>
	/// World length of a tile; positions run half of it on each side of the tile's centre.
	/// </summary>
	public const float cellLength = 3f;

	public cellType type;
	public cellDirection direction;
	public Vector3 position;
	public GameObject mesh;
	public RoadTheme roadTheme;
	public RoadTheme.roadThemeSubSet roadThemeSubSet;
	public GameObject decoArch;
	public List<GameObject> decoObject;
	public GameObject coinObject;
	public GameObject bombObject;
	public GameObject staminaObject;
	public PowerupsController.PowerupType powerupType = PowerupsController.PowerupType.NONE;
	public string cellMessage = string.Empty;
	public bool visited;
	public bool current;
	public int tutorialIndex = -1;
	/// <summary>
	/// exits lists the ways allowed at a turn; nextCells links each way out to its following cell.
	/// </summary>
	public List<cellDirection> exits = new List<cellDirection>();
	public Dictionary<cellDirection, RoadCell> nextCells = new Dictionary<cellDirection, RoadCell>();

	public bool isTunnelInterior { get { return type == cellType.I_Tile_TunnelInterior; } }

	bool isTurn { get { return type == cellType.L_Tile || type == cellType.T_Tile; } }

	public RoadCell getNext(cellDirection dir)
	{
		RoadCell next;
		// A missing direction falls back to the first linked cell; with no links the result is
		// null.
		if (nextCells.TryGetValue(dir, out next))
		{
			return next;
		}
		// a way the tile does not have leads on along the road
		foreach (RoadCell other in nextCells.Values)
		{
			return other;
		}
		return null;
	}

	public bool isValidTurnDirection(cellDirection dir)
	{
		return exits.Contains(dir);
	}

	public cellDirection getCellProgressDirection(float progress, cellDirection dir, cellDirection pendingDir)
	{
		if (progress < 0.5f || !isTurn)
		{
			return dir;
		}
		// Past the middle, an L tile always leads out its first exit, and a T tile the pending
		// direction.
		return type == cellType.L_Tile ? exits[0] : pendingDir;
	}

	public Vector3 getCellProgressPosition(float progress, cellDirection dir, cellDirection pendingDir)
	{
		// Example: progress 0 gives position minus 1.5 along dir, and progress 1 on a turn gives
		// position plus 1.5 along pendingDir.
		return position + GetDirectionVector(progressDirection(progress, dir, pendingDir)) * ((progress - 0.5f) * cellLength);
	}

	public Quaternion getCellProgressRotation(float progress, cellDirection dir, cellDirection pendingDir)
	{
		return Quaternion.Euler(0f, GetAngle(progressDirection(progress, dir, pendingDir)), 0f);
	}

	cellDirection progressDirection(float progress, cellDirection dir, cellDirection pendingDir)
	{
		return progress < 0.5f || !isTurn ? dir : pendingDir;
	}

	public static Quaternion GetMeshOrientation(cellDirection dir, cellType type, RoadTheme.roadThemeSubSet subSet)
	{
		// Right-hand half tiles use the left mesh turned 180 degrees.
		bool mirrored = type == cellType.I_Tile_Half_R || type == cellType.I_Tile_Half_Front_R || type == cellType.I_Tile_Half_Rear_R
			|| type == cellType.I_Tile_Half_Both_R || type == cellType.I_Tile_Half_Wide_R;
		return Quaternion.Euler(0f, GetAngle(dir) + (mirrored ? 180f : 0f), 0f);
	}

	public static float GetAngle(cellDirection dir)
	{
		switch (dir)
		{
		case cellDirection.north_east: return 45f;
		case cellDirection.north_west: return -45f;
		}
		// The four main directions use their enum value: east 90, south 180, west 270.
		return (int)dir * 90f;
	}

	public static Vector3 GetDirectionVector(cellDirection dir)
	{
		switch (dir)
		{
		case cellDirection.north: return Vector3.forward;
		case cellDirection.east: return Vector3.right;
		case cellDirection.south: return Vector3.back;
		case cellDirection.west: return Vector3.left;
		}
		// Diagonals get a rotated forward vector; north_east points 45 degrees right of north.
		return Quaternion.Euler(0f, GetAngle(dir), 0f) * Vector3.forward;
	}

	// side 1 turns right, -1 left
	public static cellDirection GetTurnDirection(cellDirection dir, int side)
	{
		// Adding 4 keeps the value positive. Example: north (0) turning left gives (0 - 1 + 4) % 4
		// = 3, west; west turning right gives 8 % 4 = 0, north.
		return (cellDirection)(((int)dir + side + 4) % 4);
	}
}
