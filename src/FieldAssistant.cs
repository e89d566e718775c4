/*
 * Builds the playing board for a level and spawns every piece placed on it afterwards. StartLevel
 * runs a coroutine that brings up the loading page, resets the session, builds the board through
 * CreateField, starts the session and then steps through the start pages, waiting for
 * CPanel.uiAnimation to reach zero between pages. CreateField copies the level profile's size and
 * weight tables into a new Field. It then fills the board layer by layer (slots, blocks, walls,
 * chips, powerups and appendixes), reading each cell from LevelProfile with its rows flipped.
 * During play, the Get and Add methods spawn pieces into slots and draw colours from the weight
 * tables, and the crush methods clear a slot's appendix, block and chip in a fixed priority.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using DG.Tweening;
using PopFish;

public class FieldAssistant : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one used; the static width, height and
	/// GetFieldElementNum all read the board through it.
	/// </summary>
	public static FieldAssistant main;
	/// <summary>
	/// PlayerPrefs keys read only by CreateField: a level id with its count, plus three more
	/// id/count pairs (Last0 to Last2) that are summed into recentTimes when the id is recent
	/// enough.
	/// </summary>
	private const string overLevelNameString = "overLevelName";
	private const string overLevelTimesString = "overLevelTimes";
	private const string overLevelNameLast0 = "overLevelNameLast0";
	private const string overLevelNameLast1 = "overLevelNameLast1";
	private const string overLevelNameLast2 = "overLevelNameLast2";
	private const string overLevelTimesLast0 = "overLevelTimesLast0";
	private const string overLevelTimesLast1 = "overLevelTimesLast1";
	private const string overLevelTimesLast2 = "overLevelTimesLast2";

	/// <summary>
	/// Replaced by each CreateField; every generation step indexes its arrays in board coordinates,
	/// where board y = 0 is profile row height-1.
	/// </summary>
	[HideInInspector] public Field field;
	/// <summary>
	/// Parent of every slot object; RemoveField clears the board by destroying its children, and
	/// SUBoosterButton.Generate receives it once the board is built.
	/// </summary>
	public Transform slotFolder;

	/// <summary>
	/// Distance between slot centres in world units; GenerateSlots uses it to centre the board on
	/// the origin.
	/// </summary>
	public float slotWidth = 0.67f;
	public float slotHeight = 0.67f;
	/// <summary>
	/// Half of each value is the offset from a slot centre to its wall pieces; 0.375 puts a wall
	/// 0.1875 from the centre.
	/// </summary>
	public float wallHeight = 0.375f;
	public float wallWidth = 0.375f;

	/// <summary>
	/// Returns 0 while no field exists, so loops bounded by width or height run zero times; main
	/// must already be set, or the getter itself throws.
	/// </summary>
	public static int width{
		get{
			if (main.field != null)
			{return main.field.width;}
			else
			{return 0;}
		}
	}

	public static int height{
		get{
			if (main.field != null)
			{return main.field.height;}
			else
			{return 0;}
		}
	}

	/// <summary>
	/// Registers this instance as main when Unity wakes the component.
	/// </summary>
	void Awake()
	{
		main = this;
	}

	//开始游戏
	public void StartLevel(bool needLoading = true)
	{
		// The coroutine belongs to this component, so deactivating or destroying its object stops
		// the start sequence partway.
		StartCoroutine (StartLevelRoutine(needLoading));
	}

	/// <summary>
	/// Each step depends on the one before it: the old board is torn down only after loading is
	/// visible, and the session runs only once the new board exists.
	/// </summary>
	IEnumerator StartLevelRoutine(bool needLoading = true){
		#region GameStartEventStatistics
		// Sent as "-1" when no user is logged in; the level logged is the CommonHouse house's
		// current level, read before the board is built.
		string playerId = "-1";
		if(PopUserManager.main.popUser != null)
		{
			playerId = PopUserManager.main.popUser.userId.ToString();
		}
		// The level is read before the board is built, so the logged value is the one current at
		// the start of this run.
		int level = HouseManager.main.GetHouse("CommonHouse").GetCurrentLevel();
		SpineSDK.main.SDKLogCustomEventWithValue("level", level.ToString(), playerId);
		#endregion

		//等待Loading显示出来后进行

		if(needLoading)
			UIAssistant.main.ShowPage("Loading");
		
		// Polls once per frame until no panel animation is running, so the rebuild below starts
		// with the loading page fully shown.
		while (CPanel.uiAnimation>0)
			yield return 0;
		
		//清除同屏道具的计数
		LiveSystemAssistant.BurnLive();
		//重置社区奖励标记
		HouseManager.main.GetCurrentHouse().StartLevel();
		//关掉检测
		PopSessionAssistant.main.enabled = false;
		//将Session回档
		PopSessionAssistant.Reset();
		//生成盘面
		yield return StartCoroutine(CreateField());
		//开启检测
		PopSessionAssistant.main.enabled = true;
		// The session checks stay off for the whole rebuild so they do not run against a
		// half-built board; the counter is raised once per started level, before StartSession.
		PopSessionAssistant.main.eventCount += 1;
		//开启session
		PopSessionAssistant.main.StartSession(LevelProfile.main.targets, LevelProfile.main.limitation);
		//显示前景
		GameCamera.main.ShowField();
		UIGuideCamera.main.ShowField();
		// The field page is shown here and again at the end of the routine; the start target bar
		// is shown between the two calls.
		UIAssistant.main.ShowPage("Field", true, true);

		//卸载不需要的UI Scene
		UnityEngine.SceneManagement.Scene splashScene = UnityEngine.SceneManagement.SceneManager.GetSceneByName("SplashScene");
		// GetSceneByName gives a scene whose isLoaded is false once the splash scene is gone, so
		// later level starts skip the unload.
		if(splashScene.isLoaded)
		{
			UnityEngine.SceneManagement.SceneManager.UnloadSceneAsync("SplashScene");
		}

		// Each page change is followed by the same wait, so the target bar and the guide never
		// start while another panel is still animating.
		while (CPanel.uiAnimation>0)
			yield return 0;
		//显示游戏开始目标
		UIAssistant.main.ShowPage("GameStartTargetBar");

		while (CPanel.uiAnimation>0)
			yield return 0;



		//开启新手引导
		if(GuideProfile.main != null)
		{
			// Guide steps start only after the target bar has finished animating and only when a
			// GuideProfile exists.
			GuideProfile.main.StartStep();
		}
		while (CPanel.uiAnimation>0)
			yield return 0;

		//Loading隐藏
		UIAssistant.main.ShowPage("Field", true, true);
	}
		
	/// <summary>
	/// Rebuilds the board from LevelProfile.main across several frames; callers must yield on it
	/// before touching Slot.all or field.
	/// </summary>
	public IEnumerator CreateField(){
		// Runs before the new Field is assigned, so the old board's objects are destroyed while
		// slotFolder still holds them.
		RemoveField();
		//根据关卡设定生成Field的内容
		field = new Field(LevelProfile.main.width, LevelProfile.main.height);
		// chipCount bounds how many colours the Random*Color methods draw from and sets the size
		// of colorGenerationMark.
		field.chipCount = LevelProfile.main.chipCount;
		field.colorInitWeights = LevelProfile.main.colorInitWeights;


		// The easier chip tables can apply only when the level being built is the local profile's
		// current level; replays of other levels always use the normal tables.
		if (LevelProfile.main.level == ProfileAssistant.main.local_profile.current_level)
		{
			int overLevelName = PlayerPrefs.GetInt(overLevelNameString);
			int overLevelTimes = PlayerPrefs.GetInt(overLevelTimesString);
			int lastName0 = PlayerPrefs.GetInt(overLevelNameLast0);
			int lastName1 = PlayerPrefs.GetInt(overLevelNameLast1);
			int lastName2 = PlayerPrefs.GetInt(overLevelNameLast2);
			int lastTimes0 = PlayerPrefs.GetInt(overLevelTimesLast0);
			int lastTimes1 = PlayerPrefs.GetInt(overLevelTimesLast1);
			int lastTimes2 = PlayerPrefs.GetInt(overLevelTimesLast2);
			// Sums the counts of recent pairs. Example: with currentLevel 20 and pairs (19,4),
			// (18,3), (15,6), the first two pass the >= 18 test and recentTimes is 7.
			int recentTimes = 0;
			if (lastName0 >= LevelMap.main.currentLevel - 2)
			{
				recentTimes += lastTimes0;
			}
			if (lastName1 >= LevelMap.main.currentLevel - 2)
			{
				recentTimes += lastTimes1;
			}
			if (lastName2 >= LevelMap.main.currentLevel - 2)
			{
				recentTimes += lastTimes2;
			}
			
			Debug.Log(overLevelName + " " + overLevelTimes + " " + lastName0 + " " + lastTimes0 + " " + lastName1 + " " + lastTimes1 + " " + lastName2 + " " + lastTimes2 + " " + recentTimes);
			field.colorInitWeights = LevelProfile.main.colorInitWeights;
			// Easy tables are used only when the profile marks the level easy, the stored level id
			// equals this level, and either its own count exceeds 5 or the recent sum exceeds 8.
			if (LevelProfile.main.easy && overLevelName == LevelProfile.main.level)
			{
				if (overLevelTimes > 5 || recentTimes > 8)
				{
					field.chipWeights = LevelProfile.main.chipWeightsEasy;
					field.chipTurnFilters = LevelProfile.main.chipTurnFiltersEasy;
				}
				else
				{
					field.chipWeights = LevelProfile.main.chipWeights;
					field.chipTurnFilters = LevelProfile.main.chipTurnFilters;
				}
			}
			else
			{
				field.chipWeights = LevelProfile.main.chipWeights;
				field.chipTurnFilters = LevelProfile.main.chipTurnFilters;
			}
		}
		else
		{
			field.chipWeights = LevelProfile.main.chipWeights;
			field.chipTurnFilters = LevelProfile.main.chipTurnFilters;
		}

		// Light cube and magic hat tables are copied as well; RandomLightCubeColor and
		// RandomMagicHatColor fall back to RandomElementColor when their special flag is off.
		field.lightCubeSpecialWeights = LevelProfile.main.lightCubeSpecialWeights;
		field.lightCubeWeights = LevelProfile.main.lightCubeWeights;

		field.magicHatSpecialWeights = LevelProfile.main.magicHatSpecialWeights;
		field.magicHatWeights = LevelProfile.main.magicHatWeights;

		field.useGenerator2 = LevelProfile.main.useGenerator2;
		field.generator2ChipWeights = LevelProfile.main.generator2ChipWeights;
		// One flag per colour, cleared for each new board, so RandomElementColor forces each
		// filtered colour in at most once per board.
		field.colorGenerationMark = new bool[LevelProfile.main.chipCount];
		for (int i = 0; i < LevelProfile.main.chipCount; i++)
		{
			field.colorGenerationMark[i] = false;
		}
		//地块实体化
		yield return StartCoroutine (GenerateSlots());
		// Order matters: slots fill Slot.all, which every later step looks up; Slot.Initialize
		// runs after slots and blocks and before walls, which walk neighbours through
		// current[Side]; gravity is reshaded once walls exist and before chips are placed.
		yield return StartCoroutine (GenerateBlocks());
		//计算slot中的方向属性
		PopFish.Slot.Initialize();
		//墙壁实体化
		yield return StartCoroutine (GenerateWalls());
		//每个slot里的方向属性，计算重力指向
		SlotGravity.Reshading();
		//cube实体化
		yield return StartCoroutine (GenerateChips());
		//附加道具实体化
		yield return StartCoroutine (GeneratePowerups());
		//盘面上附属物
		yield return StartCoroutine (GenerateAppendixes());
		// Called last, once every slot is a child of slotFolder.
		SUBoosterButton.Generate(slotFolder);
	}

	/// <summary>
	/// Everything this class parents to a slot hangs under slotFolder, so a single pass over its
	/// children covers the slots together with their walls, blocks and appendixes.
	/// </summary>
	public void RemoveField(){
		//主要用在每次处理开始前清空盘面
		foreach (Transform t in slotFolder.transform)
		{
			ContentAssistant.main.DestroyItem(t.gameObject);
		}
	}

	//创造slot
	IEnumerator GenerateSlots(){
		// Cleared first because slots are added by key below, and Dictionary.Add throws on a
		// duplicate key.
		PopFish.Slot.all.Clear();
		// Yields once per column, so building a large board is spread over several frames.
		for (int x=0; x<field.width; x++)
		{
			//防止生成过程中卡死
			yield return 0;
			for (int y=0; y<field.height; y++)
			{
				// Profile rows run the other way: with height 9, board row y = 0 reads profile row
				// 8 and y = 8 reads row 0.
				field.slots[x,y] = LevelProfile.main.GetSlot(x, height-y-1);
				field.generator[x,y] = LevelProfile.main.GetGenerator(x, height-y-1);
				field.specialGenerator[x,y] = LevelProfile.main.GetSpecialGenerator(x, height-y-1);
				field.toyExit[x,y] = LevelProfile.main.GetToyExit(x, height-y-1);
				field.teleport[x,y] = LevelProfile.main.GetTeleport(x, height-y-1);
				field.mutiple[x,y] = LevelProfile.main.GetMutiple(x, height-y-1);

				//在生成地块
				if (field.slots[x,y])
				{
					Vector3 position = new Vector3();
					// Centres the board on the origin: with width 9 and slotWidth 0.67, x = 0 sits
					// at -2.68, x = 4 at 0 and x = 8 at 2.68.
					position.x = -slotWidth * ((field.width-1)*0.5f - x);
					position.y = -slotHeight * ((field.height-1)*0.5f - y);

					// The two empty-slot prefabs alternate like a checkerboard: (0,0) gets
					// SlotEmpty2 and (1,0) gets SlotEmpty1.
					GameObject instance;
					//作为棋盘组成部分的各种图块
					if((x % 2) != (y % 2) )
					{
						instance = ContentAssistant.main.GetItem("SlotEmpty1", position);
					}
					else
					{
						instance = ContentAssistant.main.GetItem("SlotEmpty2", position);
					}
					instance.name = "Slot_" + x + "x" + y;

					//方便管理所有图块
					instance.transform.parent = slotFolder;

					PopFish.Slot slot = instance.GetComponent<PopFish.Slot>();
					slot.x = x;
					slot.y = y;

					// The wall pass looks up Slot.all with "x_y" strings, so it finds slots only
					// if slot.key takes that form.
					PopFish.Slot.all.Add(slot.key, slot);

					//有生成器的slot
					if(field.generator[x,y] > 0)
					{
						// A generator code above zero adds the component and stores that code;
						// zero means the slot has no generator.
						instance.AddComponent<SlotGenerator>();
						instance.GetComponent<SlotGenerator>().generatorType = field.generator[x,y];
					}

					//有Boss患者出现器的slot
					if(field.specialGenerator[x,y] > 0)
					{
						instance.AddComponent<SlotSpecialGenerator>();
						instance.GetComponent<SlotSpecialGenerator>().generatorChipType = field.specialGenerator[x,y];
					}

					//通道
					if(field.teleport[x, y] > 0)
					{
						// A teleport code of zero or less leaves slotTeleport's target untouched.
						slot.slotTeleport.targetID = field.teleport[x, y];
					}

					//摩擦棒出口
					GameObject sugarDrop = null;
					// The drop marker is parented to the slot and reset to its centre, so it moves
					// and is cleared with the slot.
					if(field.toyExit[x, y])
					{
						slot.toyExitSlot = true;
						sugarDrop = ContentAssistant.main.GetItem("SugarDrop", position);
						sugarDrop.name = "SugarDrop";
						sugarDrop.transform.parent = instance.transform;
						sugarDrop.transform.localPosition = Vector3.zero;
					}

					//给slot设定重力方向
					int tmpGravity = LevelProfile.main.GetGravity(x, height-y-1);
					switch(tmpGravity){
						case 0:
							slot.slotGravity.gravityDirection = Side.Bottom;
							break;
						case 1:
							slot.slotGravity.gravityDirection = Side.Left;
							break;
						case 2:
							slot.slotGravity.gravityDirection = Side.Top;
							break;
						case 3:
							slot.slotGravity.gravityDirection = Side.Right;
							break;
						}
						// The drop marker turns to match the gravity code: Left gives -90, Top 180
						// and Right 90 degrees, and Bottom keeps the prefab's orientation.
						if(sugarDrop)
						{
							switch(tmpGravity){
							case 1:
								sugarDrop.transform.Rotate(0, 0, -90);
								break;
							case 2:
								sugarDrop.transform.Rotate(0, 0, 180);
								break;
							case 3:
								sugarDrop.transform.Rotate(0, 0, 90);
								break;
							default:
								break;
						}
					}
				}
			}
		}
	}

	IEnumerator GenerateAppendixes()
	{		
		// Appendix ids are stored for every cell, holes included, but objects are made only for
		// slots, and the loop yields once per slot.
		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				//生成附加物
				field.appendixes[x,y] = LevelProfile.main.GetAppendix(x, height-y-1);

				//检查合法性
				if(field.slots[x,y])
				{
					if(field.appendixes[x,y] > 0)
					{
						//从单例中获得附属物数据
						//通过在表中查找当前类型id是否在某附属物的有效类型范围中
						PopSessionAssistant.PopElements appendix = PopSessionAssistant.main.appendixes.Find((PopSessionAssistant.PopElements elem) => {
							return field.appendixes[x,y] >= elem.levelEditorID && field.appendixes[x,y] < elem.levelEditorID + elem.subTypes;
						});

						if(appendix != null)
						{
							//查找slot
							PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);
							//生成附加物
							string appendixName = appendix.GetContentName(field.appendixes[x,y]);
							// Parented to the slot, so the appendix moves with it and is destroyed
							// by RemoveField along with it.
							GameObject content = ContentAssistant.main.GetItem(appendixName, true);
							content.transform.position = slot.transform.position;
							content.name = appendixName + "_" + x + "x" + y;
							//记录到slot相关变量
							content.transform.parent = slot.transform;


							// Only Bubble, Cage and Fence are registered with SetAppendix; Cage
							// and Fence also get their slot before Initialize runs.
							if(appendix.name == "Bubble")
							{
								Bubble bubble = content.GetComponent<Bubble>();
								slot.SetAppendix(bubble);
							}
							else if(appendix.name == "Cage")
							{
								Cage cage = content.GetComponent<Cage>();
								slot.SetAppendix(cage);
								cage.slot = slot;
								cage.Initialize();
							}
							else if(appendix.name == "Fence")
							{
								Fence fence = content.GetComponent<Fence>();
								slot.SetAppendix(fence);
								fence.slot = slot;
								// Fence receives its subtype as the offset from the base id; code
								// 22 with base 20 gives 2.
								fence.Initialize(field.appendixes[x,y] - appendix.levelEditorID);
							}
						}
					}

					//防止生成时卡死
					yield return 0;
				}
			}
		}
	}

	IEnumerator GenerateBlocks()
	{
		// Raw ids are stored first, then field.FirstBlockGeneration may rework the whole array
		// before any object is made, so the objects follow the processed ids.
		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				//生成
				field.blocks[x,y] = LevelProfile.main.GetBlock(x, height-y-1);
			}
		}
		//通过第一次盘面布局求解冰块位置
		field.FirstBlockGeneration();
		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				//检查合法性
				if(field.slots[x,y])
				{
					// Yields only after a cell that holds a block, so rows without blocks cost no
					// frames.
					if(field.blocks[x,y] > 0)
					{
						//从单例中获得方块数据
						//通过在表中查找当前类型id是否在某方块的有效类型范围中
						PopSessionAssistant.PopElements element = PopSessionAssistant.main.blocks.Find((PopSessionAssistant.PopElements elem) => {
							return field.blocks[x,y] >= elem.levelEditorID && field.blocks[x,y] < elem.levelEditorID + elem.subTypes;
						});

						if(element != null)
						{
							//查找slot
							PopFish.Slot slot = PopFish.Slot.GetSlot(x,y);
							//生成方块
							string blockName = element.GetContentName(field.blocks[x,y]);
							GameObject content = ContentAssistant.main.GetItem(blockName, true);
							content.transform.position = slot.transform.position;
							content.name = blockName + "_" + x + "x" + y;
							//记录到slot相关变量
							content.transform.parent = slot.transform;

							// A prefab may carry more than one of these components; each one found
							// is registered with the slot and initialised on its own.
							Ice ice = content.GetComponent<Ice>();
							if(ice)
							{
								slot.SetBlock(ice);
								ice.slot = slot;
								ice.Initialize();
							}

							Toaster toaster = content.GetComponent<Toaster>();
							if(toaster)
							{
								slot.SetBlock(toaster);
								toaster.slot = slot;
								toaster.Initialize();
							}

							Block block = content.GetComponent<Block>();
							if(block)
							{
								slot.SetBlock(block);
								block.slot = slot;
								// A non-colour block's level is its offset plus one (id 22 with
								// base 20 gives level 3); colour blocks always start at level 1.
								if (!element.color)
								{
									block.level = field.blocks[x,y] - element.levelEditorID + 1;
								}
								else
								{
									block.level = 1;
								}
								block.Initialize();
							}

							WindMill windmill = content.GetComponent<WindMill>();
							if (windmill)
							{
								slot.SetBlock(windmill);
								windmill.slot = slot;
								windmill.Initialize();
							}


							// Every cell of a multi-cell bowling house holds a sub part; the
							// prefab that also carries BowlingHouse gets its own Initialize.
							BowlingHouseSub bowlingHouseSub = content.GetComponent<BowlingHouseSub>();
							if (bowlingHouseSub)
							{
								slot.SetBlock(bowlingHouseSub);
								bowlingHouseSub.slot = slot;
								bowlingHouseSub.Initialize();
								BowlingHouse tmpBowlingHouse = content.GetComponent<BowlingHouse>();
								if(tmpBowlingHouse)
								{
									tmpBowlingHouse.Initialize();
								}

								// field.mutiple holds an id that Utils.ConvertIDtoPosition turns
								// into the main cell; the sub is linked with the BowlingHouse
								// found on that slot's block, both ways.
								int mutipleID = field.mutiple[x, y];
								int2 mainPosition = Utils.ConvertIDtoPosition(mutipleID);
								PopFish.Slot mainSlot = Slot.GetSlot(mainPosition.x, mainPosition.y);
								if(mainSlot)
								{
									BlockInterface blockInterface = mainSlot.GetBlock();
									BowlingHouse bowlingHouse = blockInterface.GetComponent<BowlingHouse>();
									Transform mainTransform = blockInterface.GetComponent<Transform>();
									if(bowlingHouse && mainTransform)
									{
										bowlingHouseSub.SetMain(bowlingHouse);
										bowlingHouse.AddHouseSub(bowlingHouseSub);
									}
								}
							}
						}
						yield return 0;
					}
				}
			}
		}
	}

    //创造墙壁
    IEnumerator GenerateWalls(){
		// Walls are built in three passes: walls the profile marks between slots, inner corner
		// pieces next to holes, and border walls with outer corners around the board's edge.
		int x, y;

		//墙壁分为两种类型，水平和垂直
		//垂直墙壁
		for (x=0; x<field.width-1; x++)
		{
			// Vertical walls are read only for x below width-1, since each one sits between x and
			// x+1; both slots get the wall, on their facing sides.
			for (y=0; y<field.height; y++)
			{
				//记录并检查合法性
				field.wallsV[x,y] = LevelProfile.main.GetWallV(x, height-y-1);

				// A wall marked on a hole is ignored.
				if(field.wallsV[x,y] && field.slots[x,y])
				{
					//查找他和右侧邻居
					PopFish.Slot current = PopFish.Slot.GetSlot(x,y);

					if(current)
					{
						current.SetWall(Side.Right);
						PopFish.Slot near = current[Side.Right];
						if(near)
						{
							near.SetWall(Side.Left);
						}
					}
				}
			}
		}
		//水平墙壁
		for (x=0; x<field.width; x++)
		{
			
			// Horizontal walls sit between y and y+1, so the profile row is height-y-2, one below
			// the slot's own flipped row; with height 9, y = 0 reads row 7.
			for (y=0; y<field.height-1; y++)
			{
				//合法性检查
				field.wallsH[x,y] = LevelProfile.main.GetWallH(x, height-y-2);
				if(field.wallsH[x,y] && field.slots[x,y])
				{
					PopFish.Slot current = PopFish.Slot.GetSlot(x,y);

					if(current)
					{
						current.SetWall(Side.Top);
						PopFish.Slot near = current[Side.Top];

						if(near)
						{
							near.SetWall(Side.Bottom);
						}
					}
				}
			}
		}


		//有些地块需要一些局部加强的时候，可能会生成一个不完整的墙
		List<string> leftShortWalls = new List<string>();
		// Entries are a slot key joined to a Side name, matched later against slot.key + side to
		// choose shortened border pieces.
		List<string> rightShortWalls = new List<string>();
		List<string> shortWalls = new List<string>();

		//定位空地方，如果是地块就略掉，如果是空地就要检查，然后铺上图
		float heightDistance = wallHeight/2;
		// Offsets from a slot centre to the midpoint of its edge.
		float widthDistance = wallWidth/2;

		for (x=0; x<field.width; x++)
		{
			for (y=0; y<field.height; y++)
			{
				PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);

				if(!slot)
				{
					// Only holes are checked: a hole gets an inner corner when its neighbours in
					// directions A, B and C (sideA rotated zero, one and two steps) are all slots.
					foreach(Side sideA in Utils.straightSides)
					{
						Side sideB = Utils.RotateSide(sideA);
						Side sideC = Utils.RotateSide(sideA, 2);

						// Keys are built as "x_y" to match Slot.all; a neighbour off the board
						// gives a key that is not in the dictionary.
						string keyA = (x + Utils.SideOffsetX(sideA)).ToString() + "_" + (y + Utils.SideOffsetY(sideA)).ToString();
						string keyB = (x + Utils.SideOffsetX(sideB)).ToString() + "_" + (y + Utils.SideOffsetY(sideB)).ToString();
						string keyC = (x + Utils.SideOffsetX(sideC)).ToString() + "_" + (y + Utils.SideOffsetY(sideC)).ToString();

						//三个相邻方向都是地块时才需要补充
						if(PopFish.Slot.all.ContainsKey(keyA)
						&& PopFish.Slot.all.ContainsKey(keyB)
						&& PopFish.Slot.all.ContainsKey(keyC))
						{
							//防止这里计算量过大导致卡死
							yield return 0;

							//在短墙侧放一个墙壁元素，贴在短墙对边的范围内
							Slot slotB = PopFish.Slot.all[keyB];
							// The corner piece goes into slot B, offset by MirrorSide(sideB) from
							// that slot's centre.
							Side mirrorB = Utils.MirrorSide(sideB);
							Vector3 position = new Vector3();
							position.x = Utils.SideOffsetX(mirrorB) * widthDistance;
							position.y = Utils.SideOffsetY(mirrorB) * heightDistance;
							GameObject wall = ContentAssistant.main.GetItem("Wall_Inner", position);
							wall.transform.parent = slotB.transform;
							wall.transform.localPosition = position;
							wall.name = "Wall_Inner_" + mirrorB;

							//根据边的方向进行旋转，从topRight对应1开始旋转
							int wallIndex = System.Array.IndexOf(Utils.allSides, sideB);
							int index = System.Array.IndexOf(Utils.allSides, Side.TopRight);
							wall.transform.Rotate(0, 0, 360 - (wallIndex - index) * 45);

							//记录相邻地块上需要变短的墙
							Side mirrorA = Utils.MirrorSide(sideA);
							Side mirrorC = Utils.MirrorSide(sideC);
							// The border walls of slots A and C that meet this corner are recorded
							// so the pass below draws them shortened on that end.
							leftShortWalls.Add(keyA + mirrorA);
							rightShortWalls.Add(keyC + mirrorC);
						}
					}
				}
			}
		}

		// Shared across all slots so that an edge already recorded, judged by BombPair equality,
		// is not drawn twice.
		List<BombPair> walls = new List<BombPair>();
		foreach(Slot slot in PopFish.Slot.all.Values)
		{
			// Collects the sides of this slot with no neighbouring slot; each one gets a border
			// wall below.
			List<Side> sides = new List<Side>();
			foreach(Side side in Utils.straightSides)
			{
				//检查每个方向上是否有邻居
				if(slot[side] == null)
				{
					// The pair holds this slot's key and the "x_y" key of the empty neighbour.
					BombPair pair = new BombPair(slot.key, 
					(slot.x + Utils.SideOffsetX(side)) +"_" + (slot.y + Utils.SideOffsetY(side)));
					//检查这与之前那块地是否有交集
					if(walls.Contains(pair))
					{continue;}
					sides.Add(side);
					walls.Add(pair);
				}
			}


			//检查相邻的两侧是否都没有邻居，如果都没有，则在两侧之间补上墙角
			foreach(Side sideA in Utils.straightSides)
			{
				// The code treats sideA and the side two rotation steps on as the two edges that
				// meet at the corner between them.
				Side sideB = Utils.RotateSide(sideA, 2);
				//对侧（B和A是相邻的，B在A的右手侧）
				BombPair pairA = new BombPair(slot.key, 
				(slot.x + Utils.SideOffsetX(sideA)) +"_" + (slot.y + Utils.SideOffsetY(sideA)));
				// Checks both edges against walls, so edges recorded earlier in this loop count
				// too.
				BombPair pairB = new BombPair(slot.key, 
				(slot.x + Utils.SideOffsetX(sideB)) +"_" + (slot.y + Utils.SideOffsetY(sideB)));
				//检查两侧是否都是墙
				if(walls.Contains(pairA) && walls.Contains(pairB))
				{
					//补上这一侧
					Side sideC = Utils.RotateSide(sideA);
					// An outer corner piece is placed at the diagonal sideC, offset by half the
					// wall size on each axis.
					Vector3 position = new Vector3();
					position.x = Utils.SideOffsetX(sideC) * widthDistance;
					position.y = Utils.SideOffsetY(sideC) * heightDistance;
					GameObject wall = ContentAssistant.main.GetItem("Wall_Out", position);
					wall.transform.parent = slot.transform;
					wall.transform.localPosition = position;
					wall.name = "Wall_Out_" + sideC;

					//根据边的方向进行旋转，从topRight对应1开始旋转
					int wallIndex = System.Array.IndexOf(Utils.allSides, sideC);
					int index = System.Array.IndexOf(Utils.allSides, Side.TopRight);
					wall.transform.Rotate(0, 0, 360 - (wallIndex - index) * 45);

					// Both edges that meet at the outer corner are recorded, so their border walls
					// are drawn shortened at that end.
					rightShortWalls.Add(slot.key + sideA);
					leftShortWalls.Add(slot.key + sideB);
				}
			}

			// Each open side gets one border piece, placed at the midpoint of that edge.
			foreach(Side side in sides)
			{
				Vector3 position = new Vector3();
				position.x = Utils.SideOffsetX(side) * widthDistance;
				position.y = Utils.SideOffsetY(side) * heightDistance;

				bool left = leftShortWalls.Contains(slot.key + side);
				bool right = rightShortWalls.Contains(slot.key + side);
				string content = "Wall_full";
				// Shortened at both ends gives Wall_short; shortened at one end picks a left or
				// right variant, mirrored between Top/Left and Bottom/Right so the cut lands at
				// the correct end after rotation.
				if(left && right)
				{
					content = "Wall_short";
				}
				else if(left && (side == Side.Top || side == Side.Left))
				{
					content = "Wall_left_short";
				}
				else if(left && (side == Side.Bottom || side == Side.Right))
				{
					content = "Wall_right_short";
				}
				else if(right && (side == Side.Top || side == Side.Left))
				{
					content = "Wall_right_short";
				}
				else if(right && (side == Side.Bottom || side == Side.Right))
				{
					content = "Wall_left_short";
				}
				GameObject wall = ContentAssistant.main.GetItem(content, position);
				wall.transform.parent = slot.transform;
				wall.transform.localPosition = position;
				wall.name = "Wall_" + side;

				// Prefabs lie horizontally, so pieces on the Left and Right sides are turned 90
				// degrees.
				if(Utils.SideOffsetX(side) != 0)
				{
					wall.transform.Rotate(0, 0, 90);
				}
			}
		}
	}

	//生成盘面上的道具
	IEnumerator GeneratePowerups()
	{
		// Powerup ids are stored for every cell, then field.FirstPowerupGeneration may rework them
		// before any object is made.
		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				field.powerUps[x,y] = LevelProfile.main.GetPowerup(x, height-y-1);
			}
		}
		//通过第一次盘面布局求解道具位置
		field.FirstPowerupGeneration();

		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				//检查合法性
				if(field.powerUps[x,y] > 0 && field.slots[x,y])
				{
					//通过在表中查找当前类型id是否在某道具的有效类型范围中
					PopSessionAssistant.PopElements powerup = PopSessionAssistant.main.powerups.Find((PopSessionAssistant.PopElements elem) => {
						// Same id-range lookup as blocks; an id that matches no element spawns
						// nothing but still costs a frame.
						return field.powerUps[x,y] >= elem.levelEditorID && field.powerUps[x,y] < elem.levelEditorID + elem.subTypes;
					});

					if(powerup != null)
					{
						PopFish.Slot slot = PopFish.Slot.GetSlot(x, y);
						//生成道具
						string powerupName = powerup.contentName + (powerup.color ? Chip.chipTypes[field.powerUps[x,y] - powerup.levelEditorID - 1] : string.Empty);
						// Colour powerups append the colour name from Chip.chipTypes, indexed by
						// the offset minus one; non-colour ones use the bare content name.
						GameObject content = ContentAssistant.main.GetItem(powerupName, true);
						content.transform.position = slot.transform.position;
						content.name = powerupName + x + "x" + y;

						Missile missile = content.GetComponent<Missile>();
						if(missile)
						{
							// The offset from the base id is cast straight to Missile.MissileType;
							// id equal to the base gives enum value 0.
							missile.status = (Missile.MissileType)(field.powerUps[x,y] - powerup.levelEditorID);
							missile.Initialize();
						}

						Chip chip = content.GetComponent<Chip>();
						// Placed after GenerateChips, so the powerup is set on a slot that may
						// already hold a generated chip.
						PopFish.Slot.GetSlot(x,y).SetChip(chip);
					}

					//防止生成时卡死
					yield return 0;
				}
			}
		}
	}
		
	//生成盘面上的Chip
	IEnumerator GenerateChips ()
	{
		// Raw chip ids are stored, then field.FirstChipGeneration may rework them; objects follow
		// field.GetChip, not the raw array.
		for (int x=0; x<field.width; x++)
		{
			for (int y=0; y<field.height; y++)
			{
				field.chips[x,y] = LevelProfile.main.GetChip(x, height-y-1);
			}
		}
		//通过第一次盘面布局求解cube位置
		field.FirstChipGeneration();

		// Waits a frame after the solve, then yields once per column while spawning.
		yield return 0;

		for (int x=0; x<field.width; x++)
		{
			yield return 0;
			for (int y=0; y<field.height; y++)
			{
				// Zero means no chip; the lookup maps the id to its element by id range.
				int chipId = field.GetChip(x,y);
				//检查合法性
				if(chipId > 0)
				{
					//从单例中获得棋子数据
					//通过在表中查找当前类型id是否在某棋子的有效类型范围中
					PopSessionAssistant.PopElements chip = PopSessionAssistant.main.chips.Find((PopSessionAssistant.PopElements elem) => {
						return chipId >= elem.levelEditorID && chipId < elem.levelEditorID + elem.subTypes;
					});
					//生成棋子
					string chipName = chip.GetContentName(chipId);

					// Spawned at the slot centre, or at the position of a chip the slot already
					// holds.
					GameObject content = ContentAssistant.main.GetItem(chipName, true);
					content.transform.position = PopFish.Slot.GetSlot(x,y).transform.position;
					content.name = chipName + x + "x" + y;

					if(PopFish.Slot.GetSlot(x,y).GetChip())
					{
						content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
					}

					CommonChip commonChip = content.GetComponent<CommonChip>();
					if(commonChip)
					{
						//记录等级
						if (chipId > chip.levelEditorID && !chip.color)
						{
							// Non-colour chips above their base id lose the offset from their
							// prefab level; the element with base 8 instead gets offset plus one,
							// so id 10 gives level 3.
							commonChip.level -= (chipId - chip.levelEditorID);
							if (chip.levelEditorID == 8)
							{
								commonChip.level = chipId - chip.levelEditorID + 1;
							}
						}
						commonChip.Initialize();
						//重置父节点
						PopFish.Slot.GetSlot(x,y).SetChip(commonChip);
					}

					CatBox catbox = content.GetComponent<CatBox>();
					if(catbox)
					{
						//记录等级
						catbox.level = chipId - chip.levelEditorID + 1;
						catbox.Initialize();
						//重置父节点
						PopFish.Slot.GetSlot(x,y).SetChip(catbox);
					}

					// A chip that is neither CommonChip nor CatBox is still set on the slot
					// through its plain Chip component.
					Chip dumbChip = content.GetComponent<Chip>();
					if (!commonChip && !catbox && dumbChip)
					{
						PopFish.Slot.GetSlot(x,y).SetChip(dumbChip);
					}

					Toy toy = content.GetComponent<Toy>();
					if (toy)
					{
						toy.type = chipId - chip.levelEditorID + 1;
					}

					LightCube lightCube = content.GetComponent<LightCube>();
					if (lightCube)
					{
						// Light cubes take the colour index as offset minus one, so id 112 with
						// base 110 gives colour 1.
						int type = chipId - chip.levelEditorID - 1;
						lightCube.Initialize(type);
					}

					TimeBomb tb = content.GetComponent<TimeBomb>();
					if (tb)
					{
						// Time bombs from the layout always start from the profile's countdown.
						int currentCountDown = LevelProfile.main.timeBombCountDown;
						tb.Initialize(currentCountDown);
					}
				}
			}
		}
	}

	//补充颜色
	public int RandomElementColor(int generatorType = 1, bool isInit = false)
	{
		// A colour whose turn filter is below zero is never filtered; otherwise it can be drawn
		// only while the moves count is below its filter.
		int movesCount = PopSessionAssistant.main.GetMovesCount();
		int nextColorId = -1;
		int totalValue = 0;
		for (int i = 0; i < field.chipCount; i++)
		{
			//查表用的是关卡表格定义的初始化和插入用颜色权重，里面会明确定义要用哪张权重图
			int weight = isInit?field.colorInitWeights[i]:((generatorType == 2)?field.generator2ChipWeights[i]:field.chipWeights[i]);

			// Example: with filter 10, the colour stays in the pool for moves 0 to 9 and drops out
			// from move 10.
			int chipFilter = field.chipTurnFilters[i];
            if (chipFilter < 0 || movesCount < chipFilter)
            {
                totalValue += weight;
				// Forced insertion: on the last move before a colour drops out (9 with filter 10)
				// it is returned at once and marked, so this happens only once per board.
				if (chipFilter >= 0 && movesCount + 1 >= chipFilter && !field.colorGenerationMark[i])//插入一个特殊颜色。
				{
					nextColorId = i;
					field.colorGenerationMark[i] = true;
					break;
				}
			}
        }
		if (nextColorId >= 0)
		{
			return nextColorId;
		}
		// Random.Range with equal ints returns the minimum, so when every weight is zero or
		// filtered the scan below matches nothing and colour 0 is returned.
		int randomValue = UnityEngine.Random.Range(0, totalValue);

		int chipType = 0; 
		int totalWeight = 0;

		// Walks the cumulative ranges. With weights [3, 0, 5] a roll of 4 misses [0,3), skips the
		// zero weight and lands in [3,8), giving colour 2.
		for(int  i = 0; i < Mathf.Min(isInit?field.colorInitWeights.Length:((generatorType == 2)?field.generator2ChipWeights.Length:field.chipWeights.Length), field.chipCount); i++)
		{
			int weight = 0;
			int chipFilter = field.chipTurnFilters[i];
			if(chipFilter < 0 || movesCount < chipFilter)
			{
				weight = isInit?field.colorInitWeights[i]:((generatorType == 2)?field.generator2ChipWeights[i]:field.chipWeights[i]);
			}
			if (weight > 0 && randomValue >= totalWeight && randomValue < totalWeight + weight)
			{
				chipType = i;
				break;
			}
			totalWeight += weight;
		}

		return chipType;
	}

	//补充光源方块随机颜色
	public int RandomLightCubeColor(bool isInit = false)
	{
		// Without special weights, generator type 1 tables are used; with them there is no turn
		// filter and no forced insertion.
		if (!field.lightCubeSpecialWeights)
		{
			return RandomElementColor(1, isInit);
		}
		int totalValue = 0;
		for (int i = 0; i < field.chipCount; i++)
		{
			int weight = field.lightCubeWeights[i];
			totalValue += weight;
		}
		int randomValue = UnityEngine.Random.Range(0, totalValue);
		
		int chipType = 0; 
		int totalWeight = 0;
		
		// The same cumulative walk as RandomElementColor, over lightCubeWeights only.
		for(int  i = 0; i < Mathf.Min(field.lightCubeWeights.Length, field.chipCount); i++)
		{
			int weight = 0;
		
			weight = field.lightCubeWeights[i];

			if (weight > 0 && randomValue >= totalWeight && randomValue < totalWeight + weight)
			{
				chipType = i;
				break;
			}
			totalWeight += weight;
		}
		return chipType;
	}
	
	//补充魔术帽方块随机颜色
	public int RandomMagicHatColor(bool isInit = false)
	{
		// Mirrors RandomLightCubeColor with the magic hat table.
		if (!field.magicHatSpecialWeights)
		{
			return RandomElementColor(1, isInit);
		}
		int totalValue = 0;
		for (int i = 0; i < field.chipCount; i++)
		{
			int weight = field.magicHatWeights[i];
			totalValue += weight;
		}
		int randomValue = UnityEngine.Random.Range(0, totalValue);
		
		int chipType = 0; 
		int totalWeight = 0;
		
		for(int  i = 0; i < Mathf.Min(field.magicHatWeights.Length, field.chipCount); i++)
		{
			int weight = 0;
			
			weight = field.magicHatWeights[i];
			
			if (weight > 0 && randomValue >= totalWeight && randomValue < totalWeight + weight)
			{
				chipType = i;
				break;
			}
			totalWeight += weight;
		}
		return chipType;
	}

	//补充颜色粉碎的地块
	public Chip GetNewCubeForGenerator(int x, int y, Vector3 position, int generatorType)
	{
		//创建到粉碎地块的位置
		return GetNewCube (x, y, position, RandomElementColor(generatorType));
	}

	//补充糖果地块
	public Chip GetSugarChip(int x, int y, int type, Vector3 position)
	{
		// The Get methods share one pattern: spawn the prefab, take the position of any chip the
		// slot already holds, then hand the new chip to the slot with SetChip.
		GameObject content = ContentAssistant.main.GetItem("Sugar", true);
		content.transform.position = position;
		content.name = "Sugar";

		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}

		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);

		SugarChip sugarChip = content.GetComponent<SugarChip>();
		sugarChip.type = type;

		return chip;
	}

	//补充机关玩具
	public Chip GetToyChip(int x, int y, int type, Vector3 position)
	{
		// The prefab name comes from the type id through PopSessionAssistant; the object is always
		// named "Toy".
		string toyName = PopSessionAssistant.main.GetElementContentName(type);
		GameObject content = ContentAssistant.main.GetItem(toyName, true);
		content.transform.position = position;
		content.name = "Toy";
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);
		
		Toy toy = content.GetComponent<Toy>();
		toy.type = type;
		
		return chip;
	}

	//补充石头
	public Chip GetNewStone(int x, int y, Vector3 position)
	{
		//创建到超级机关层的位置
		GameObject content = ContentAssistant.main.GetItem("Stone", true);
		content.transform.position = position;
		content.name = "Stone";
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);

		return chip;
	}

	//补充棋子
	public Chip GetNewCube(int x, int y, Vector3 position, int id)
	{
		//创建到超级机关层的位置
		GameObject content = ContentAssistant.main.GetItem("Cube"+Chip.chipTypes[id], true);
		// id is a colour index into Chip.chipTypes, used in both the prefab name and the object
		// name.
		content.transform.position = position;
		content.name = "Cube_" + Chip.chipTypes[id];
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);
		
		return chip;
	}

	//补充棋子
	public Chip GetNewChip(int x, int y, string chip, int level, Vector3 position, int color, int generatorType = 1, int createFrom = 0)
	{
		//创建到超级机关层的位置

		PopSessionAssistant.PopElements chipData = PopSessionAssistant.main.chips.Find((PopSessionAssistant.PopElements elem) => {
			return elem.name == chip;
		});

		// Looked up by element name, not id; an unknown name returns null and nothing is spawned.
		if(chipData == null)
		{
			return null;
		}

		// A negative colour means "pick one"; ids 130 and 110 draw from the magic hat and light
		// cube tables, all others from RandomElementColor with the caller's generator type.
		if(chipData.color && color < 0)
		{
			if (chipData.levelEditorID == 130)
			{
				color = RandomMagicHatColor();
			}
			else if (chipData.levelEditorID == 110)
			{			
				color = RandomLightCubeColor();
			}
			else
			{			
				color = RandomElementColor(generatorType);
			}
		}

		GameObject content = ContentAssistant.main.GetItem(chipData.contentName + (chipData.color ? Chip.chipTypes[color] : string.Empty), true);
		content.transform.position = position;
		content.name = chipData.contentName + (chipData.color ? Chip.chipTypes[color] : string.Empty);
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip newChip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(newChip);
		
		CommonChip commonChip = content.GetComponent<CommonChip>();
		if(commonChip != null)
		{
			//记录等级
			if (level != 1)
			{
				commonChip.level = level;
			}
			commonChip.Initialize();
		}

		CatBox catbox = content.GetComponent<CatBox>();
		if(catbox != null)
		{
			catbox.Initialize();
		}
				
		LightCube lightCube = content.GetComponent<LightCube>();
		if (lightCube)
		{
			lightCube.Initialize(color);
		}
		TimeBomb tb = content.GetComponent<TimeBomb>();
		if (tb != null)
		{
			int currentCountDown = LevelProfile.main.timeBombCountDown;
			// With createFrom 1 the level argument is reused as the time bomb's countdown instead
			// of the profile value.
			if (createFrom == 1)
			{
				currentCountDown = level;
			}
			tb.Initialize(currentCountDown);
		}
		
		return newChip;
	}

	//补充道具
	public Chip GetNewChip(int x, int y, int chipType, Vector3 position)
	{
		//创建到超级机关层的位置
		
		PopSessionAssistant.PopElements chipData = PopSessionAssistant.main.chips.Find((PopSessionAssistant.PopElements elem) => {
			// Maps a level-editor id to its element by id range, the same way the board layout
			// does.
			return chipType >= elem.levelEditorID && chipType < elem.levelEditorID + elem.subTypes;
		});
		
		if(chipData == null)
		{
			return null;
		}

		// For colour elements the base ID is any colour and the offset minus one is the colour
		// index. Other elements get level offset plus one.
		int color = chipData.color ? (chipType - chipData.levelEditorID - 1) : -1;

		if(chipData.color && color < 0)
		{
			color = RandomElementColor();
		}

		
		// Example: a non-colour element with base 50 and id 52 gives level 3; a colour element
		// with base 40 gives colour 2 for id 43 and -1 for id 40, so a random colour was drawn
		// above.
		int level = chipData.color ? 0 : chipType - chipData.levelEditorID + 1;

		GameObject content = ContentAssistant.main.GetItem(chipData.contentName + (chipData.color ? Chip.chipTypes[color] : string.Empty), true);
		content.transform.position = position;
		content.name = chipData.contentName + (chipData.color ? Chip.chipTypes[color] : string.Empty);
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);
		
		CommonChip commonChip = content.GetComponent<CommonChip>();
		if(commonChip != null)
		{
			//记录等级
			if (level != 1)
			{
				commonChip.level = level;
			}
			commonChip.Initialize();
		}
		
		CatBox catbox = content.GetComponent<CatBox>();
		if(catbox != null)
		{
			catbox.Initialize();
		}
		
		LightCube lightCube = content.GetComponent<LightCube>();
		if (lightCube)
		{
			lightCube.Initialize(color);
		}
		TimeBomb tb = content.GetComponent<TimeBomb>();
		if (tb != null)
		{
			int currentCountDown = LevelProfile.main.timeBombCountDown;
			tb.Initialize(currentCountDown);
		}

		return chip;
	}

	//补充特殊糖果
	public Chip GetNewCrossBomb(int x, int y, Vector3 position, int id)
	{
		//创建到超级机关层的位置
		GameObject content = ContentAssistant.main.GetItem("CrossBomb"+Chip.chipTypes[id], true);
		content.transform.position = position;
		content.name = "CrossBomb_" + Chip.chipTypes[id];
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);
		
		return chip;
	}


	//补充道具
	public Chip GetNewBomb(int x, int y, string powerup, Vector3 position, int color)
	{
		//创建到超级机关层的位置

		PopSessionAssistant.PopElements powerupData = PopSessionAssistant.main.powerups.Find((PopSessionAssistant.PopElements pu) => {
			return pu.name == powerup;
		});


		if(powerupData == null)
		{
			return null;
		}

		if(powerupData.color && color < 0)
		{
			color = RandomElementColor();
		}

		// Colour powerups get the colour suffix; the old chip's colour is passed in by AddPowerup.
		GameObject content = ContentAssistant.main.GetItem(powerupData.contentName + (powerupData.color ? Chip.chipTypes[color] : string.Empty), true);
		content.transform.position = position;
		content.name = powerupData.contentName + (powerupData.color ? Chip.chipTypes[color] : string.Empty);

		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}

		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);

		Missile missile = content.GetComponent<Missile>();
		if(missile)
		{
			// Bombs spawned here always get the Random missile status, unlike layout powerups,
			// whose status comes from their id.
			missile.status = Missile.MissileType.Random;
			missile.Initialize();
		}

		return chip;
	}

	//补充地块
	public BlockInterface GetNewBlock(int x, int y, string block, Vector3 position, int color, int level)
	{
		//创建到超级机关层的位置

		PopSessionAssistant.PopElements blockData = PopSessionAssistant.main.blocks.Find((PopSessionAssistant.PopElements pu) => {
			return pu.name == block;
		});
		
		
		if(blockData == null)
		{
			return null;
		}

		
		if(blockData.color && color < 0)
		{
			color = RandomElementColor();
		}

		// Stores base + level - 1, so a non-colour block's level computed below equals the level
		// passed in: base 20 with level 3 stores 22 and gives level 3.
		field.blocks[x,y] = blockData.levelEditorID + level - 1;


		Slot slot = Slot.GetSlot(x, y);

		GameObject content = ContentAssistant.main.GetItem(blockData.contentName + (blockData.color ? Chip.chipTypes[color] : string.Empty), true);
		content.transform.position = slot.transform.position;
		content.name = blockData.contentName + (blockData.color ? Chip.chipTypes[color] : string.Empty);
		//记录到slot相关变量
		content.transform.parent = slot.transform;

		Ice ice = content.GetComponent<Ice>();
		if(ice)
		{
			slot.SetBlock(ice);
			ice.slot = slot;
			ice.Initialize();
		}

		Toaster toaster = content.GetComponent<Toaster>();
		if(toaster)
		{
			slot.SetBlock(toaster);
			toaster.slot = slot;
			toaster.Initialize();
		}

		Block newBlock = content.GetComponent<Block>();
		if(newBlock)
		{
			slot.SetBlock(newBlock);
			newBlock.slot = slot;
			if (!blockData.color)
			{
				newBlock.level = field.blocks[x,y] - blockData.levelEditorID + 1;
			}
			else
			{
				newBlock.level = 1;
			}
			newBlock.Initialize();
		}

		WindMill windmill = content.GetComponent<WindMill>();
		if(windmill)
		{
			slot.SetBlock(windmill);
			windmill.slot = slot;
			windmill.Initialize();
		}

		// Returns the prefab's BlockInterface, or null when it has none.
		return content.GetComponent<BlockInterface>();
	}


	public Chip GetNewCatBox(int x, int y, Vector3 position, int level)
	{
		//创建到超级机关层的位置
		GameObject content = ContentAssistant.main.GetItem("CatBox", true);
		content.transform.position = position;
		content.name = "CatBox" + x + "_" + y;
		
		if(PopFish.Slot.GetSlot(x,y).GetChip())
		{
			content.transform.position = PopFish.Slot.GetSlot(x,y).GetChip().transform.position;
		}

		CatBox catBox = content.GetComponent<CatBox>();
		// Level is set before Initialize, so the box starts at the requested level.
		catBox.level = level;
		catBox.Initialize();
		
		Chip chip = content.GetComponent<Chip>();
		PopFish.Slot.GetSlot(x,y).SetChip(chip);
		
		return chip;
	}

	//追加增益效果
	public Chip AddPowerup(int x, int y, string powerup)
	{
		//获得盘面元素
		SlotForChip sfc = PopFish.Slot.GetSlot(x, y).GetComponent<SlotForChip>();
		// The target slot must exist; the chip reference is taken before it is destroyed.
		Chip oldChip = sfc.chip;

		int color;
		// The powerup keeps the old chip's colour when it has one (GetColor not -1); otherwise a
		// random colour is drawn.
		if (oldChip && oldChip.GetColor() != -1)
		{
			color = oldChip.GetColor();
		}
		else
		{
			color = RandomElementColor();
		}

		//如果之前有chip，直接销毁掉
		if(oldChip)
		{
			// The replaced chip counts as collected toward the level targets before it is
			// destroyed.
			PopSessionAssistant.main.CollectElement(oldChip.id);
			TargetElement.RefreshAll();
			ContentAssistant.main.DestroyItem(oldChip.gameObject);
		}

		//生成powerup到chip位置
		oldChip = GetNewBomb(sfc.slot.x, sfc.slot.y, powerup, sfc.transform.position, color);
		// Returns null when the powerup name is unknown; the old chip is already gone by then.
		return oldChip;
	}


	//追加增益效果
	public Chip AddPowerup(string powerup)
	{
		// Scans the whole scene for DestroyCube components on each call; with none found there is
		// nothing to upgrade.
		List<DestroyCube> cubes = new List<DestroyCube>(GameObject.FindObjectsOfType<DestroyCube>());


		if(cubes.Count == 0)
		{return null;}
		
		DestroyCube cube = null;
		// Draws random cubes, each at most once, until one is not matching and not under an
		// appendix that protects its colour; with none such there is no powerup.
		while(cube == null || cube.matching)
		{
			if(cubes.Count == 0)
			{return null;}
			cube = cubes[UnityEngine.Random.Range(0, cubes.Count)];
			cubes.Remove(cube);
			SlotForChip sfc = cube.chip.parentSlot;
			PopFish.Slot slot = PopFish.Slot.GetSlot(sfc.slot.x, sfc.slot.y);
			AppendixInterface appendix = slot.GetAppendix();
			if(appendix && appendix.ProtectColor())
			{cube = null;}
		}

		//获得盘面元素
		SlotForChip sfc2 = cube.chip.parentSlot;
		// Converts the chosen cube's slot back to coordinates and reuses the coordinate overload.
		if(sfc2)
		{
			return AddPowerup(sfc2.slot.x, sfc2.slot.y, powerup);
		}
		return null;
	}


	public AppendixInterface GetAppendix(int x, int y)
	{
		// Holes in the field return null without touching Slot.
		if(field.GetSlot(x, y))
		{
			return Slot.GetSlot(x, y).GetAppendix();
		}
		return null;
	}

	public BlockInterface GetBlock(int x, int y)
	{
		if(field.GetSlot(x, y))
		{
			return Slot.GetSlot(x, y).GetBlock();
		}
		return null;
	}

    /// <summary>
    /// Priority: a protecting appendix absorbs the hit alone; otherwise an appendix over a
    /// matchable chip is crushed, then the block, then the chip.
    /// </summary>
    public void SlotCrush(int x, int y, bool radius, bool force = false, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null, bool gravity = true)
	{
		Slot slot = PopFish.Slot.GetSlot(x, y);

		if(slot != null)
		{	
			AppendixInterface appendix = slot.GetAppendix();
			BlockInterface block = slot.GetBlock();
			Chip chip = slot.GetChip();

			if(appendix != null && appendix.ProtectInnerElement())
			{
				//优先消除附加物
				appendix.AppendixCrush(force, false, colorType, ani, gravity);
            }
			else
			{
				// Here the appendix is crushed with gravity forced to true, whatever the caller
				// passed.
				if(appendix != null && chip != null && chip.GetComponent<ChipMatch>() != null)
				{
					//优先消除有颜色附加物且点击地块上有matchCube
					appendix.AppendixCrush(force, false, colorType, ani, true);
				}

				if(block != null)
				{
					//消除地块
					block.BlockCrush(force, colorType, ani);
				}

				if(chip != null)
				{
					//消除棋子
					chip.DestroyChip(force, colorType, ani);
				}
			}

			// The radius hits only the four straight neighbours, through RadiusChainCrush.
			if(radius)
			{	
				foreach (Side i in Utils.straightSides)
				{
					PopSessionAssistant.CrushAnimation radiusAni = new PopSessionAssistant.CrushAnimation();
					// Horizontal neighbours are staggered by perDelayTime: with delay 0.2 and step
					// 0.05, left goes at 0.15, right at 0.25, top and bottom at 0.2.
					radiusAni.delayTime = ani.delayTime + (Utils.SideOffsetX(i) * ani.perDelayTime);
					RadiusChainCrush(x + Utils.SideOffsetX(i), y + Utils.SideOffsetY(i), colorType, radiusAni);
				}
			}
		}
	}
	
	/// <summary>
	/// Dry run of SlotCrush's order; returns the id of the first layer that would be hit, or -1.
	/// </summary>
	public int IsSlotCanCrush(int x, int y, bool radius, bool force = false, int colorType = -1)
	{
		Slot slot = PopFish.Slot.GetSlot(x, y);
		if(slot != null)
		{	
			AppendixInterface appendix = slot.GetAppendix();
			BlockInterface block = slot.GetBlock();
			Chip chip = slot.GetChip();
			
			// A protecting appendix that reports it cannot be crushed makes the check move on to
			// the block and the chip.
			if(appendix != null && appendix.ProtectInnerElement() && appendix.CanAppendixCrush(force, false, colorType))
			{
				return appendix.id;
			}
			else
			{
				if(appendix != null && chip != null && chip.GetComponent<ChipMatch>() != null && appendix.CanAppendixCrush(force, false, colorType))
				{
					return appendix.id;
				}
				
				if(block != null && block.CanBlockCrush(force, colorType))
				{
					return block.id;
				}
				
				// The chip's id is returned without any crush check.
				if(chip != null)
				{
					return chip.id;
				}
			}
		}
		
		return -1;
	}

    /// <summary>
    /// Crush received from a neighbouring blast: never forced, and the appendix is told it came
    /// from the radius.
    /// </summary>
    public void RadiusChainCrush(int x, int y, int colorType = -1, PopSessionAssistant.CrushAnimation ani = null)
    {
        Slot slot = PopFish.Slot.GetSlot(x, y);
        if (slot != null)
        {
            AppendixInterface appendix = slot.GetAppendix();
			BlockInterface block = slot.GetBlock();
            Chip chip = slot.GetChip();

            if (appendix != null && appendix.ProtectInnerElement())
            {
                //优先消除附加物
                appendix.AppendixCrush(false, true, colorType, ani, true);
                // A protecting appendix stops the blast here; the block and chip under it are left
                // alone.
                return;
            }

            // Blocks and chips react only when they opt in through CanBeCrushedByNearSlot and
            // chainCrush.
            if (block != null && block.CanBeCrushedByNearSlot())
            {
                //消除地块
                block.BlockCrush(false, colorType, ani);
            }

            if (chip != null && chip.chainCrush)
            {
                //消除棋子
                chip.DestroyChip(false, colorType, ani);
            }
        }
    }

	/// <summary>
	/// Dry run of RadiusChainCrush; returns the first layer's id or -1, and a protecting appendix
	/// that cannot be crushed does not stop the check.
	/// </summary>
	public int IsCanRadiusChainCrush(int x, int y, int colorType = -1)
	{
		Slot slot = PopFish.Slot.GetSlot(x, y);
		if(slot != null)
		{	
			AppendixInterface appendix = slot.GetAppendix();
			BlockInterface block = slot.GetBlock();
			Chip chip = slot.GetChip();
			
			if(appendix != null && appendix.ProtectInnerElement() && appendix.CanAppendixCrush(false, true, colorType))
			{
				return appendix.id;
			}
			
			if(block != null && block.CanBeCrushedByNearSlot() && block.CanBlockCrush(false, colorType))
			{
				return block.id;
			}
			
			if(chip != null && chip.chainCrush)
			{
				return chip.id;
			}
		}
		
		return -1;
	}

	//根据elementId获取有效范围是elementId的元素（如果是组）在盘面上的总数
	public static int GetFieldElementNum(int elementId, bool isGroup)
	{
		int num = 0;
		// The element's category decides which slot layer is read; powerups and chips both live in
		// the chip layer.
		PopSessionAssistant.PopElements elementData = PopSessionAssistant.GetElementData(elementId);
		for(int x=0; x<width; x++)
		{
			for(int y=0; y<height; y++)
			{
				if(main.field.GetSlot(x,y))
				{
					int elementOnFieldId = 0;
					Slot slot = Slot.GetSlot(x,y);
					// An empty layer leaves id 0, which matches only when 0 falls in the range or
					// equals the id asked for.
					switch(elementData.category)
					{
						case ElementCategory.PowerUps:
						case ElementCategory.Chips:
						if(slot.GetChip() != null)
						{elementOnFieldId = slot.GetChip().id;}
						break;
						case ElementCategory.Appendixes:
						if(slot.GetAppendix() != null)
						{elementOnFieldId = slot.GetAppendix().id;}
						break;
						case ElementCategory.Blocks:
						if(slot.GetBlock() != null)
						{elementOnFieldId = slot.GetBlock().id;}
						break;
					}
					// In group mode any id in [levelEditorID, levelEditorID + subTypes) counts;
					// otherwise only the exact id does.
					if(isGroup)
					{
						if (elementOnFieldId >= elementData.levelEditorID && elementOnFieldId < elementData.levelEditorID + elementData.subTypes)
						{
							num++;
						}
					}
					else
					{
						if(elementOnFieldId == elementId)
						{num++;}
					}
				}
			}
		}
		return num;
	}

}
