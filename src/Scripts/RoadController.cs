/*
 * Lays the road as a list of RoadCell tiles taken from the current theme's pools. Start builds the
 * first stretch, and each prepare-run event releases it all and rebuilds it from the first theme.
 * createRandomCell tops the road up ahead of the runner: pickType chooses each tile type, and
 * placeCell positions, links and dresses the tile. It pauses at a T junction until
 * markBranchVisited keeps one branch. releaseCells gives the tiles behind the runner back with
 * their coins, bombs, stamina and power-ups. After cellsPerTheme tiles a tunnel covers the switch
 * to the next theme, and the old theme's pools are dropped once none of its tiles remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Builds the road ahead of the runners from the current RoadTheme's pools, dresses each tile and gives the tiles back behind them.
public class RoadController : MonoBehaviour
{
	/// <summary>
	/// Raised by finishThemeChange with the theme now in use, once the switch has happened.
	/// </summary>
	public static event System.Action<RoadTheme> OnThemeChangeCompleted;

	public RoadTheme[] roadThemes;
	/// <summary>
	/// Index into roadThemes of the theme new tiles come from; onPrepareRun resets it to 0 for
	/// every run.
	/// </summary>
	public int roadThemesIndex;
	public GameObject coinRow;
	public int coinRowCount = 12;
	/// <summary>
	/// createRandomCell adds tiles while no more than this many lie beyond the runner's cell, so
	/// the road normally keeps cellsAhead + 1 of them.
	/// </summary>
	public int cellsAhead = 8;
	/// <summary>
	/// Tiles chosen by pickType in one theme before a tunnel to the next starts; with a single
	/// theme no tunnel is ever started.
	/// </summary>
	public int cellsPerTheme = 100;

	[HideInInspector]
	public List<RoadCell> roadCells = new List<RoadCell>();
	[HideInInspector]
	public bool initialized;
	/// <summary>
	/// Set from the placing of a T tile until markBranchVisited or releaseRoad; while set,
	/// createRandomCell adds nothing.
	/// </summary>
	[HideInInspector]
	public bool hasTCell;

	private static RoadController _instance;

	private const int _branchLength = 4;
	private const int _tunnelLength = 4;
	private const int _tutorialRoadCells = 16;
	private const int _openingCells = 4;

	private StaticModel_Pool _coins;
	private List<RoadTheme> _themesWithPools = new List<RoadTheme>();
	/// <summary>
	/// The branches of the pending T, keyed by the exit they leave by; their cells stay out of
	/// roadCells until one is chosen.
	/// </summary>
	private Dictionary<RoadCell.cellDirection, List<RoadCell>> _branches = new Dictionary<RoadCell.cellDirection, List<RoadCell>>();
	private RoadCell _tCell;
	/// <summary>
	/// Theme left by the last switch; releaseCells drops its pools once none of its cells are left.
	/// </summary>
	private RoadTheme _oldTheme;
	/// <summary>
	/// -1 while no theme change is pending; otherwise the index of the theme the tunnel leads to.
	/// </summary>
	private int _nextThemeIndex = -1;
	/// <summary>
	/// Tunnel interior tiles still owed; it goes below zero while a pending switch keeps the tunnel
	/// longer than its length.
	/// </summary>
	private int _tunnelLeft;
	private bool _exitTunnel;
	/// <summary>
	/// _cellsBuilt counts pickType calls since buildRoad and decides the start stretch;
	/// _cellsInTheme counts those since the last switch.
	/// </summary>
	private int _cellsBuilt;
	private int _cellsInTheme;
	private int _startCells;
	/// <summary>
	/// -1, or the tutorial (1 jump, 2 slide, 3 turn, 4 stamina) tagged on the cell being added.
	/// </summary>
	private int _tutorial = -1;

	public static RoadController GetInstance()
	{
		return _instance;
	}

	#region Unity events

	void Awake()
	{
		_instance = this;
		GameController.OnPrepareRun += onPrepareRun;
	}

	void OnDestroy()
	{
		GameController.OnPrepareRun -= onPrepareRun;
	}

	void Start()
	{
		for (int i = 0; i < roadThemes.Length; i++)
		{
			// Each theme gets a back reference and its own index before any of its pools are made.
			roadThemes[i].roadController = this;
			roadThemes[i].themeIndex = i;
		}
		_coins = new StaticModel_Pool();
		// One coin-row pool serves every theme and is not dropped with any of them.
		_coins.initialise(coinRowCount, coinRow);
		// no road tutorial is shown yet since the game scene loaded
		RoadTutorialController.LatestTutorialTriggered = -1;
		buildRoad();
		initialized = true;
	}

	#endregion

	#region Road

	void onPrepareRun()
	{
		// Cancels a pending switch and tunnel, so a finishThemeChange still waiting its frame
		// exits without switching.
		_nextThemeIndex = -1;
		_tunnelLeft = 0;
		_exitTunnel = false;
		releaseRoad();
		// The first theme keeps its pools for the rebuild; other themes are dropped only when
		// ready. ToArray lets dropPools remove entries from _themesWithPools during the loop.
		foreach (RoadTheme theme in _themesWithPools.ToArray())
		{
			if (theme != roadThemes[0] && theme.themeReady)
			{
				dropPools(theme);
			}
		}
		_oldTheme = null;
		roadThemesIndex = 0;
		buildRoad();
	}

	void buildRoad()
	{
		RoadTheme theme = roadThemes[roadThemesIndex];
		ensurePools(theme, false);
		_cellsBuilt = _cellsInTheme = 0;
		// Until tutorial 3 has been reached, in saved progress or this session, a run starts with
		// 16 tutorial cells instead of 4.
		int tutorialsDone = Mathf.Max(PlayerData.currentRoadTutorialProgress, RoadTutorialController.LatestTutorialTriggered);
		_startCells = tutorialsDone < 3 ? _tutorialRoadCells : _openingCells;
		// The opening tile sits at the origin heading north with no predecessor; pickType does not
		// count it.
		roadCells.Add(placeCell(theme, RoadCell.cellType.Opening_Tile, RoadCell.cellDirection.north, null));
		createRandomCell();
	}

	public void createRandomCell()
	{
		if (hasTCell)
		{
			return;
		}
		RoadCell runnerCell = PlayerMovement.instance != null ? PlayerMovement.instance.currentCell : null;
		// IndexOf gives -1 when the runner has no cell or one from a released road, so every cell
		// counts as ahead. Example with cellsAhead 8: the runner at index 1 of 10 cells gives 8,
		// one tile is added and the loop stops at 9.
		int ahead = roadCells.Count - 1 - roadCells.IndexOf(runnerCell);
		// Stops early once a T has been placed or when the pool cannot give even a plain tile.
		while (!hasTCell && ahead <= cellsAhead && addRandomCell())
		{
			ahead++;
		}
	}

	bool addRandomCell()
	{
		RoadTheme theme = roadThemes[roadThemesIndex];
		RoadCell last = roadCells[roadCells.Count - 1];
		RoadCell.cellType type = pickType(theme, last);
		// A type the pool cannot provide falls back to a plain tile; without one of those, nothing
		// is added and false ends createRandomCell's loop.
		if (!theme.canFetchTile(type))
		{
			type = RoadCell.cellType.I_Tile;
		}
		if (!theme.canFetchTile(type))
		{
			return false;
		}
		// The new tile continues along the previous tile's first exit. tutorialIndex is set after
		// placeCell because dress may change _tutorial to 4 for a stamina cell.
		RoadCell cell = placeCell(theme, type, last.exits[0], last);
		cell.tutorialIndex = _tutorial;
		roadCells.Add(cell);
		if (type == RoadCell.cellType.T_Tile)
		{
			buildBranches(theme, cell);
		}
		return true;
	}

	RoadCell.cellType pickType(RoadTheme theme, RoadCell last)
	{
		_cellsBuilt++;
		_cellsInTheme++;
		_tutorial = -1;
		// While tunnel tiles are owed or a switch is pending, only interior tiles are laid (plain
		// ones if the theme has none), so the tunnel lasts until finishThemeChange has run.
		if (_tunnelLeft > 0 || _nextThemeIndex >= 0)
		{
			_tunnelLeft--;
			return theme.tileTunnelInterior != null ? RoadCell.cellType.I_Tile_TunnelInterior : RoadCell.cellType.I_Tile;
		}
		// The exit tile comes only after the owed interior tiles are laid.
		if (_exitTunnel)
		{
			_exitTunnel = false;
			return RoadCell.cellType.I_Tile_Tunnel;
		}
		if (_cellsBuilt < _startCells)
		{
			// the first run teaches a jump, a slide and a turn
			if (_startCells == _tutorialRoadCells && _cellsBuilt >= 6 && _cellsBuilt % 4 == 2)
			{
				// _cellsBuilt 6, 10 and 14 give 1 (jump), 2 (duck) and 3 (L turn); every other
				// start cell is plain.
				_tutorial = (_cellsBuilt - 2) / 4;
				return _tutorial == 1 ? RoadCell.cellType.I_Tile_Jump : _tutorial == 2 ? RoadCell.cellType.I_Tile_Duck : RoadCell.cellType.L_Tile;
			}
			return RoadCell.cellType.I_Tile;
		}
		// After an obstacle, turn or T the next tile is plain, so the obstacles and turns chosen
		// below never follow one another. A tunnel only starts after a plain, opening or tunnel
		// tile.
		if (last.type != RoadCell.cellType.I_Tile && last.type != RoadCell.cellType.Opening_Tile && last.type != RoadCell.cellType.I_Tile_Tunnel)
		{
			return RoadCell.cellType.I_Tile;
		}
		if (_cellsInTheme >= cellsPerTheme && roadThemes.Length > 1)
		{
			startThemeChange();
			return RoadCell.cellType.I_Tile_Tunnel;
		}
		// One draw picks the tile: below 0.06 a T (if the theme has tunnel interiors and enough
		// cells for the junction), below 0.18 an L, below 0.6 an obstacle, otherwise plain.
		// Without the T, the L takes all of the range below 0.18.
		float r = Random.value;
		if (r < 0.06f && theme.tileTunnelInterior != null && theme.hasEnoughCellsForTJunction((int)RoadCell.cellType.I_Tile))
		{
			return RoadCell.cellType.T_Tile;
		}
		if (r < 0.18f)
		{
			return RoadCell.cellType.L_Tile;
		}
		if (r < 0.6f)
		{
			// Random.Range with ints excludes the upper bound, so any type from I_Tile to
			// I_Tile_Duck inclusive may come out. I_Tile itself becomes I_Tile_Switch, so this
			// branch never yields a plain tile.
			int obstacle = Random.Range((int)RoadCell.cellType.I_Tile, (int)RoadCell.cellType.I_Tile_Duck + 1);
			return obstacle == (int)RoadCell.cellType.I_Tile ? RoadCell.cellType.I_Tile_Switch : (RoadCell.cellType)obstacle;
		}
		return RoadCell.cellType.I_Tile;
	}

	RoadCell placeCell(RoadTheme theme, RoadCell.cellType type, RoadCell.cellDirection dir, RoadCell prev)
	{
		RoadCell cell = new RoadCell();
		cell.type = type;
		cell.direction = dir;
		cell.roadTheme = theme;
		cell.roadThemeSubSet = theme.subSet;
		// Each tile lies one cellLength past the previous one, along the heading it enters with.
		cell.position = prev == null ? Vector3.zero : prev.position + RoadCell.GetDirectionVector(dir) * RoadCell.cellLength;
		if (type == RoadCell.cellType.T_Tile || type == RoadCell.cellType.L_Tile)
		{
			// A T always gets both turns, left (-1) first. An L gets left with even odds and right
			// when left was not taken.
			if (type == RoadCell.cellType.T_Tile || Random.value < 0.5f)
			{
				cell.exits.Add(RoadCell.GetTurnDirection(dir, -1));
			}
			if (type == RoadCell.cellType.T_Tile || cell.exits.Count == 0)
			{
				cell.exits.Add(RoadCell.GetTurnDirection(dir, 1));
			}
		}
		else
		{
			cell.exits.Add(dir);
		}
		if (prev != null)
		{
			// The link keyed by heading leads the previous tile into this one; a T gets one link
			// per branch from buildBranches.
			prev.nextCells[dir] = cell;
		}

		Quaternion rotation = RoadCell.GetMeshOrientation(dir, type, cell.roadThemeSubSet);
		if (type == RoadCell.cellType.L_Tile && cell.exits[0] != RoadCell.GetTurnDirection(dir, 1))
		{
			// the L tile is made turning right
			rotation *= Quaternion.Euler(0f, 90f, 0f);
		}
		cell.mesh = theme.fetchTile(type).prefabInstance;
		place(cell.mesh, cell.position, rotation);
		// Pooled tiles are reused, so the collider's collision and stumble flags from earlier use
		// are cleared.
		CellCollider cellCollider = cell.mesh.GetComponentInChildren<CellCollider>();
		if (cellCollider != null)
		{
			cellCollider.alreadyCollided = false;
			cellCollider.hasStumbled1 = false;
			cellCollider.hasStumbled2 = false;
		}
		// Tiles after a turn or junction may use the other sub-set; this cell keeps the one read
		// before.
		if (type == RoadCell.cellType.T_Tile || type == RoadCell.cellType.L_Tile)
		{
			theme.subSet = Random.value < 0.5f ? RoadTheme.roadThemeSubSet.A : RoadTheme.roadThemeSubSet.B;
		}
		dress(theme, cell, rotation);
		return cell;
	}

	void dress(RoadTheme theme, RoadCell cell, Quaternion rotation)
	{
		// plain is only I_Tile; straight also covers the obstacle tiles, but not openings,
		// tunnels, turns or junctions.
		bool plain = cell.type == RoadCell.cellType.I_Tile;
		bool straight = cell.type != RoadCell.cellType.Opening_Tile && cell.type != RoadCell.cellType.I_Tile_Tunnel
			&& cell.type != RoadCell.cellType.I_Tile_TunnelInterior && cell.type != RoadCell.cellType.L_Tile && cell.type != RoadCell.cellType.T_Tile;
		// bombs, stamina and power-ups come from their controllers' pools: none on the road built in Start
		bool pickups = straight && _cellsBuilt >= _startCells && initialized;

		// Arches go on a quarter of plain tiles. Side decoration goes on half of straight ones, 2
		// units to a random side.
		if (plain && Random.value < 0.25f && theme.canFetchArch())
		{
			cell.decoArch = theme.fetchArch().prefabInstance;
			place(cell.decoArch, cell.position, rotation);
		}
		if (straight && Random.value < 0.5f)
		{
			StaticModel_PoolItem deco = theme.fetchDeco(theme.getRandomDecoPoolIndex());
			if (deco != null)
			{
				cell.decoObject = new List<GameObject>();
				cell.decoObject.Add(deco.prefabInstance);
				RoadCell.cellDirection side = RoadCell.GetTurnDirection(cell.direction, Random.value < 0.5f ? 1 : -1);
				place(deco.prefabInstance, cell.position + RoadCell.GetDirectionVector(side) * 2f, rotation);
			}
		}
		// Bombs take a tenth of the straight cells past the start stretch. Stamina takes a tenth
		// of the rest when the game checks stamina, and _tutorial 4 tags that cell for the stamina
		// tutorial.
		if (pickups && Random.value < 0.1f)
		{
			StaticModel_PoolItem bomb = BombsController.GetInstance().fetchTile(cell.type);
			if (bomb != null)
			{
				cell.bombObject = bomb.prefabInstance;
				bomb.SetRenderers(cell.bombObject, true);
				place(cell.bombObject, cell.position, rotation);
			}
		}
		if (pickups && cell.bombObject == null && GameController.GetInstance().checkStamina && Random.value < 0.1f)
		{
			PowerupsController.GetInstance().attachStaminaToCell(cell, GlobalSettings.GetInstance().staminaPerGame * 0.25f);
			_tutorial = 4;
		}
		// Power-ups are offered only to plain cells without a bomb or stamina.
		if (pickups && plain && cell.bombObject == null && cell.staminaObject == null)
		{
			PowerupsController.GetInstance().attachPowerupToCell(cell);
		}
		// Coins need no pickup gate, so they appear on the start stretch and on the road built in
		// Start too. 60% of otherwise empty plain cells get a row lifted 0.8 above the road.
		if (plain && cell.bombObject == null && cell.staminaObject == null && cell.powerupType == PowerupsController.PowerupType.NONE && Random.value < 0.6f)
		{
			StaticModel_PoolItem row = (StaticModel_PoolItem)_coins.fetch();
			if (row != null)
			{
				cell.coinObject = row.prefabInstance;
				place(cell.coinObject, cell.position + Vector3.up * 0.8f, rotation);
				foreach (Transform child in cell.coinObject.transform)
				{
					CoinController coin = child.GetComponent<CoinController>();
					if (coin != null)
					{
						coin.reset(getCoinValue());
					}
				}
			}
		}
	}

	CoinController.CoinValue getCoinValue()
	{
		// With coin level L a coin is worth more than One with chance 0.1*(L-1), and then Three
		// with chance 0.25*(L-3). Level 1 always gives One, level 3 gives Two 20% of the time, and
		// level 5 gives a higher value 40% of the time, half of them Three.
		int level = GameController.PowerupCoinsValue;
		if (Random.value >= 0.1f * (level - 1))
		{
			return CoinController.CoinValue.One;
		}
		return Random.value < 0.25f * (level - 3) ? CoinController.CoinValue.Three : CoinController.CoinValue.Two;
	}

	void place(GameObject go, Vector3 position, Quaternion rotation)
	{
		go.transform.position = position;
		go.transform.rotation = rotation;
	}

	public void releaseCells(RoadCell cell)
	{
		// Every cell before the given one is released; a cell not in the list gives -1 and nothing
		// is released.
		int index = roadCells.IndexOf(cell);
		for (int i = 0; i < index; i++)
		{
			releaseCell(roadCells[i]);
		}
		if (index > 0)
		{
			roadCells.RemoveRange(0, index);
		}
		// Once the last cell of the previous theme has gone, its pools are dropped.
		if (_oldTheme != null && !roadCells.Exists(c => c.roadTheme == _oldTheme))
		{
			dropPools(_oldTheme);
			_oldTheme = null;
		}
		// the runner enters roadCells[1]; a tutorial tile right after it is announced
		if (roadCells.Count > 2 && roadCells[2].tutorialIndex >= 0)
		{
			RoadCell tutorialCell = roadCells[2];
			RoadCell.cellDirection turn = RoadCell.cellDirection.north;
			if (tutorialCell.type == RoadCell.cellType.L_Tile)
			{
				// Only L tiles say which way to turn: right maps to north_east and left to
				// north_west.
				turn = tutorialCell.exits[0] == RoadCell.GetTurnDirection(tutorialCell.direction, 1) ? RoadCell.cellDirection.north_east : RoadCell.cellDirection.north_west;
			}
			RoadTutorialController.TriggerTutorialIfNotShownYet(tutorialCell.tutorialIndex, turn);
		}
	}

	void releaseCell(RoadCell cell)
	{
		cell.roadTheme.releaseTile(cell);
		if (cell.bombObject != null)
		{
			BombsController.GetInstance().releasebombs(cell);
		}
		if (cell.staminaObject != null)
		{
			PowerupsController.GetInstance().releaseStamina(cell);
		}
		if (cell.coinObject != null)
		{
			_coins.release(_coins.items.Find(i => i.prefabInstance == cell.coinObject));
		}
		// The cell's power-up is cleared before the search, so the power-up is reset only when
		// this was the last cell, on the road or a branch, holding it.
		PowerupsController.PowerupType powerup = cell.powerupType;
		cell.powerupType = PowerupsController.PowerupType.NONE;
		if (powerup != PowerupsController.PowerupType.NONE && !isPowerupOnRoad(powerup))
		{
			PowerupsController.GetInstance().resetPowerup(powerup);
		}
	}

	bool isPowerupOnRoad(PowerupsController.PowerupType powerup)
	{
		if (roadCells.Exists(c => c.powerupType == powerup))
		{
			return true;
		}
		foreach (List<RoadCell> branch in _branches.Values)
		{
			if (branch.Exists(c => c.powerupType == powerup))
			{
				return true;
			}
		}
		return false;
	}

	void releaseRoad()
	{
		// Branch cells are appended to roadCells so they are released too.
		foreach (List<RoadCell> branch in _branches.Values)
		{
			roadCells.AddRange(branch);
		}
		foreach (RoadCell cell in roadCells)
		{
			releaseCell(cell);
		}
		roadCells.Clear();
		_branches.Clear();
		_tCell = null;
		hasTCell = false;
	}

	#endregion

	#region T junctions

	void buildBranches(RoadTheme theme, RoadCell tCell)
	{
		hasTCell = true;
		_tCell = tCell;
		foreach (RoadCell.cellDirection exit in tCell.exits)
		{
			List<RoadCell> branch = new List<RoadCell>();
			RoadCell prev = tCell;
			// Each exit gets up to 4 plain cells heading that way, fewer if the pool runs dry.
			for (int i = 0; i < _branchLength && theme.canFetchTile(RoadCell.cellType.I_Tile); i++)
			{
				prev = placeCell(theme, RoadCell.cellType.I_Tile, exit, prev);
				branch.Add(prev);
			}
			_branches[exit] = branch;
		}
	}

	public void markBranchVisited(RoadCell cell, RoadCell.cellDirection direction)
	{
		if (cell != _tCell)
		{
			return;
		}
		// the branch the runner will enter (getNext leads a wrong way on along a branch)
		direction = cell.getNext(direction).direction;
		// The chosen branch joins roadCells before the others are released, so a power-up on it
		// still counts as on the road and is not reset. The road then grows from its last cell.
		List<RoadCell> chosen = _branches[direction];
		_branches.Remove(direction);
		List<RoadCell> dropped = new List<RoadCell>();
		foreach (KeyValuePair<RoadCell.cellDirection, List<RoadCell>> branch in _branches)
		{
			// Removing the dropped exits and links leaves the T with only the chosen way.
			cell.exits.Remove(branch.Key);
			cell.nextCells.Remove(branch.Key);
			dropped.AddRange(branch.Value);
		}
		_branches.Clear();
		roadCells.AddRange(chosen);
		foreach (RoadCell droppedCell in dropped)
		{
			releaseCell(droppedCell);
		}
		_tCell = null;
		hasTCell = false;
	}

	public RoadCell.cellDirection getDirectionAfterT_Random(RoadCell cell)
	{
		// int Random.Range excludes the upper bound, so each exit is equally likely.
		return cell.exits[Random.Range(0, cell.exits.Count)];
	}

	#endregion

	#region Themes

	void startThemeChange()
	{
		_tunnelLeft = _tunnelLength;
		// Themes follow in a cycle: with 3 themes, index 2 leads back to 0.
		_nextThemeIndex = (roadThemesIndex + 1) % roadThemes.Length;
		RoadTheme next = roadThemes[_nextThemeIndex];
		// ensurePools gives false when the theme already had pools, and only then, if it is ready,
		// does the switch start here. Otherwise the tunnel goes on until finishThemeChange runs.
		if (!ensurePools(next, true) && next.themeReady)
		{
			StartCoroutine(finishThemeChange());
		}
	}

	public IEnumerator finishThemeChange()
	{
		// Waits a frame, then gives up if onPrepareRun has cancelled the switch meanwhile.
		yield return null;
		if (_nextThemeIndex < 0)
		{
			yield break;
		}
		// The old theme is kept until releaseCells finds none of its cells left. The tunnel exit
		// follows any remaining interior tiles, now drawn from the new theme.
		_oldTheme = roadThemes[roadThemesIndex];
		roadThemesIndex = _nextThemeIndex;
		_nextThemeIndex = -1;
		_cellsInTheme = 0;
		_exitTunnel = true;
		if (OnThemeChangeCompleted != null)
		{
			OnThemeChangeCompleted(roadThemes[roadThemesIndex]);
		}
	}

	/// <summary>
	/// Returns true only when it has just created the theme's pools, passing async on to
	/// createPools.
	/// </summary>
	bool ensurePools(RoadTheme theme, bool async)
	{
		if (_themesWithPools.Contains(theme))
		{
			return false;
		}
		_themesWithPools.Add(theme);
		theme.createPools(async);
		return true;
	}

	void dropPools(RoadTheme theme)
	{
		_themesWithPools.Remove(theme);
		theme.cleanUp();
	}

	#endregion
}
