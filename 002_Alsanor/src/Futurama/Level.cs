/*
 * Holds one puzzle level's settings and its layered character grids, and converts them to and from
 * JSON-style dictionaries. The constructor gives every setting a built-in default and builds three
 * layers of matrices. When it is given a JSON node, LoadFromJson then overwrites those defaults
 * through a fixed sequence of Parse helpers. Serialize goes the other way: it drops spawn values
 * equal to LevelDefault values and writes layer matrices that match LevelDefault as empty lists,
 * which ParseLayers turns back into copies of the defaults. Clone relies on this round trip, and
 * layer reads and writes check the level's own matrices before falling back to
 * LevelDefault.Layers.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Foundation.Json;
using Alsanor.Utils;

namespace Alsanor.Futurama
{
	public class Level : ILevel
	{
		public const int COLOR_CHANCE = 16;
		public const string TYPE = "type";
		public const string WIDTH = "width";
		public const string HEIGHT = "height";
		public const string MAX_MOVES = "maxMoves";
		public const string SUPER_MERGING_ENABLED = "superMergingEnabled";
		public const string LAYERS = "layers";
		public const string CONDITIONS = "conditions";
		public const string COMPANION = "companion";
		public const string REQUIRED_CHARGE = "requiredCharge";
		public const string ITEM_SPAWN_PERCENTAGES = "itemSpawnPercentages";
		public const string ITEM_SPAWN_MAX = "itemSpawnMax";
		public const string ITEM_SPAWN_MIN = "itemSpawnMin";
		public const string PREVENT_ITEMS = "preventItems";
		public const string ENSURE_ITEMS = "ensureItems";
		public const string STARS = "stars";
		public const string ADAPTIVE_COLOR_SPAWNING_OFFSET = "adaptiveColorSpawningOffset";
		public const string ACS_MIN = "acsMin";
		public const string ACS_MAX = "acsMax";
		public const string COLOR_SPAWNING_ORDER = "colorSpawningOrder";
		public const string CHARACTER = "character";
		public const string CHARACTER_SKIN = "character_skin";
		public const string INGAME_BOOST = "ingameBoosts";
		public const string PREGAME_BOOST = "pregameBoosts";
		public const string TYPE_KEY = "type";
		public const string PROBABILITY_KEY = "probability";
		public const string HITPOINTS_KEY = "hitpoints";
		public const string SPAWNING_SET_KEY = "spawningSet";
		public const string BOSS_BATTLE_KEY = "bossBattle";
		public const string MAX_CASCADES_KEY = "maxCascades";
		public const string CAMOUFLAGE_HITPOINTS_KEY = "camouflageHitpoints";
		public const string HARDMODE_MIN_SCORE_KEY = "hardModeMinScore";
		public const string HARDMODE_MAX_SCORE_KEY = "hardModeMaxScore";

		/// <summary>
		/// Item keys read by ParseItemSpawnPercentages. Dirt appears once per suffix, _1 to _5, but
		/// Key has no suffix, although the constructor's defaults use Key_0 to Key_5. Once that
		/// method runs with a non-null node, the percentage map holds exactly these keys.
		/// </summary>
		public static readonly string[] SPAWNING_ITEM_TYPES =
			new string[]
			{
				ItemTypeId.Dirt + "_1", ItemTypeId.Dirt + "_2", ItemTypeId.Dirt + "_3", ItemTypeId.Dirt + "_4", ItemTypeId.Dirt + "_5",
				ItemTypeId.CannonGem.ToString(), ItemTypeId.Question.ToString(), ItemTypeId.Climber.ToString(), ItemTypeId.Drop1.ToString(), ItemTypeId.Drop2.ToString(),
				ItemTypeId.Drop3.ToString(), ItemTypeId.Key.ToString(),  ItemTypeId.AttackDrone.ToString(), ItemTypeId.ZombieDrone.ToString(),
				ItemTypeId.BombDrone.ToString(), ItemTypeId.CamouflageKey.ToString()
			};

		/// <summary>
		/// Item keys read by ParseItemSpawnMin and ParseItemSpawnMax; unlike SPAWNING_ITEM_TYPES,
		/// Dirt here is a single key with no suffix.
		/// </summary>
		public static readonly string[] MIN_MAX_TYPES =
			new string[]
			{
				ItemTypeId.Dirt.ToString(), ItemTypeId.CannonGem.ToString(), ItemTypeId.Question.ToString(), ItemTypeId.Climber.ToString(), ItemTypeId.Drop1.ToString(),
				ItemTypeId.Drop2.ToString(), ItemTypeId.Drop3.ToString(), ItemTypeId.Key.ToString(),  ItemTypeId.AttackDrone.ToString(),
				ItemTypeId.ZombieDrone.ToString(), ItemTypeId.BombDrone.ToString(), ItemTypeId.CamouflageKey.ToString()
			};

		public string name { get; set; }
		public int width { get; set; }
		public int height { get; set; }
		public int maxMoves { get; set; }
		/// <summary>
		/// Item-type objectives mapped to the amount required; IsObjectiveType checks membership
		/// here, and SerializeConditions writes the keys lower-cased.
		/// </summary>
		public IDictionary<ItemTypeId, int> typeWinningConditions { get; set; }
		/// <summary>
		/// Objectives keyed by one or more colors, serialized as a comma-joined key, so each
		/// condition's colors list needs at least one entry.
		/// </summary>
		public IList<ColorWinningCondition> colorWinningConditions { get; set; }

		/// <summary>
		/// Percent chance per spawning item key; the keys are strings so that suffixed variants
		/// such as Dirt_3 can be addressed separately.
		/// </summary>
		public IDictionary<string, int> itemSpawnPercentages { get; set; }
		public IDictionary<string, int> itemMinSpawnAmount { get; set; }
		public IDictionary<string, int> itemMaxSpawnAmount { get; set; }
		public CompanionTypeId companionType { get; set; }
		public int companionRequiredCharge { get; set; }
		public bool superMergingEnabled { get; set; }
		public IList<ItemTypeId> preventItems { get; set; }
		/// <summary>
		/// Score thresholds for one to three stars; GetStarsForScore reads index i as the threshold
		/// for i + 1 stars and ignores the list unless it has exactly three entries.
		/// </summary>
		public IList<int> starThresholds { get; set; }
		public int hardModeMinScore { get; set; }
		public int hardModeMaxScore { get; set; }
		public int adaptiveColorSpawningOffset { get; set; }
		public List<SpawningItem> spawningSet { get; set; }
		public int acsMin { get; set; }
		public int acsMax { get; set; }
		public List<ColorId> colorSpawningOrder { get; set; }
		public CharacterId characterId { get; set; }
		public string characterSkin { get; set; }
		public List<BoostType> ingameBoosts { get; set; }
		public List<BoostType> pregameBoosts { get; set; }
		public BossBattle bossBattle { get; set; }
		public int maxCascades { get; set; }
		public int camouflageHitpoints { get; set; }

		/// <summary>
		/// Grid data by layer id ("fields", "items", "covers") and then by matrix type ("types",
		/// "hitpoints", "colors", plus "options" for covers). The accessors below look up any
		/// matrix missing here in LevelDefault.Layers.
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, LevelMatrix>> _layers =
			new Dictionary<string, Dictionary<string, LevelMatrix>>();

		/// <summary>
		/// True only after ParseBossBattle has seen a non-empty bossBattle object, or after a
		/// caller has set the property.
		/// </summary>
		public bool hasBoss { get { return bossBattle != null; } }

		/// <summary>
		/// Builds a level from built-in defaults alone, since passing null skips LoadFromJson.
		/// </summary>
		public Level(string levelName)
			: this(levelName, null)
		{
		}

		/// <summary>
		/// Every field gets a default before parsing, so a JSON node may leave out most keys;
		/// parsing then overwrites whatever it reads.
		/// </summary>
		public Level(string levelName, JSONNode jsonNode)
		{
			name = levelName;

			typeWinningConditions = new Dictionary<ItemTypeId, int>();
			colorWinningConditions = new List<ColorWinningCondition>();

			colorSpawningOrder = new List<ColorId>();

			// Used only when no JSON node is given; LoadFromJson clears these three maps and
			// rebuilds them from the node.
			itemSpawnPercentages = new Dictionary<string, int>
			{
				{ ItemTypeId.Dirt + "_1", 0},
				{ ItemTypeId.Dirt + "_2", 0},
				{ ItemTypeId.Dirt + "_3", 0},
				{ ItemTypeId.Dirt + "_4", 0},
				{ ItemTypeId.Dirt + "_5", 0},

				{ ItemTypeId.CannonGem.ToString(), 0},
				{ ItemTypeId.Question.ToString(), 0},

				{ ItemTypeId.Climber.ToString(), 100},
				{ ItemTypeId.Drop1.ToString(), 100},
				{ ItemTypeId.Drop2.ToString(), 100},
				{ ItemTypeId.Drop3.ToString(), 100},

				{ ItemTypeId.Key + "_0", 0},
				{ ItemTypeId.Key + "_1", 0},
				{ ItemTypeId.Key + "_2", 0},
				{ ItemTypeId.Key + "_3", 0},
				{ ItemTypeId.Key + "_4", 0},
				{ ItemTypeId.Key + "_5", 0},
			};

			itemMinSpawnAmount = new Dictionary<string, int>
			{
				{ ItemTypeId.Dirt.ToString(), 0},
				{ ItemTypeId.CannonGem.ToString(), 0},
				{ ItemTypeId.Question.ToString(), 0},
				{ ItemTypeId.Climber.ToString(), 0},
				{ ItemTypeId.Drop1.ToString(), 0},
				{ ItemTypeId.Drop2.ToString(), 0},
				{ ItemTypeId.Drop3.ToString(), 0},
				{ ItemTypeId.Key + "_0", 0},
				{ ItemTypeId.Key + "_1", 0},
				{ ItemTypeId.Key + "_2", 0},
				{ ItemTypeId.Key + "_3", 0},
				{ ItemTypeId.Key + "_4", 0},
				{ ItemTypeId.Key + "_5", 0},
			};

			itemMaxSpawnAmount = new Dictionary<string, int>
			{
				{ ItemTypeId.Dirt.ToString(), 100},
				{ ItemTypeId.CannonGem.ToString(), 100},
				{ ItemTypeId.Question.ToString(), 100},
				{ ItemTypeId.Climber.ToString(), 0},
				{ ItemTypeId.Drop1.ToString(), 0},
				{ ItemTypeId.Drop2.ToString(), 0},
				{ ItemTypeId.Drop3.ToString(), 0},
				{ ItemTypeId.Key + "_0", 0},
				{ ItemTypeId.Key + "_1", 0},
				{ ItemTypeId.Key + "_2", 0},
				{ ItemTypeId.Key + "_3", 0},
				{ ItemTypeId.Key + "_4", 0},
				{ ItemTypeId.Key + "_5", 0},
				{ ItemTypeId.Viral.ToString(), 100},
				{ ItemTypeId.Layered.ToString(), 100},
				{ ItemTypeId.Caged.ToString(), 100},
			};

			preventItems = new List<ItemTypeId>();
			// LoadFromJson falls back to the same 7 and 11 when the JSON leaves out width or
			// height.
			width = 7;
			height = 11;

			superMergingEnabled = true;

			companionType = CompanionTypeId.ColorCollect;
			characterId = CharacterId.Fry;
			// 10 * 11 + 55 evaluates to 165; ParseCompanion uses the same value when the companion
			// type is missing.
			companionRequiredCharge = 10 * 11 + 55;
			maxMoves = 60;

			starThresholds = new List<int>();

			// Replaces the dictionary from the field initializer; a readonly field may still be
			// assigned inside a constructor.
			_layers = new Dictionary<string, Dictionary<string, LevelMatrix>>();

			var fieldLayer = new Dictionary<string, LevelMatrix>();
			_layers["fields"] = fieldLayer;

			// The matrices take the default 7 by 11 size. LoadFromJson may change width and height
			// later, but it only replaces the matrices listed in the JSON layers object.
			var fieldTypeMatrix = new LevelMatrix(width, height, 'O');
			fieldLayer["types"] = fieldTypeMatrix;
			var fieldLifeMatrix = new LevelMatrix(width, height, '-');
			fieldLayer[HITPOINTS_KEY] = fieldLifeMatrix;
			var fieldColorsMatrix = new LevelMatrix(width, height, '?');
			fieldLayer["colors"] = fieldColorsMatrix;

			var itemLayer = new Dictionary<string, LevelMatrix>();
			_layers["items"] = itemLayer;

			var itemTypesMatrix = new LevelMatrix(width, height, '*');
			itemLayer["types"] = itemTypesMatrix;
			var itemLifeMatrix = new LevelMatrix(width, height, '1');
			itemLayer["hitpoints"] = itemLifeMatrix;
			var itemColorsMatrix = new LevelMatrix(width, height, '?');
			itemLayer["colors"] = itemColorsMatrix;

			var coverLayer = new Dictionary<string, LevelMatrix>();
			_layers["covers"] = coverLayer;

			var coverTypeMatrix = new LevelMatrix(width, height, '-');
			coverLayer["types"] = coverTypeMatrix;
			var coverLifeMatrix = new LevelMatrix(width, height, '-');
			coverLayer["hitpoints"] = coverLifeMatrix;
			var coverColorsMatrix = new LevelMatrix(width, height, '?');
			coverLayer["colors"] = coverColorsMatrix;
			var boxOptionsMatrix = new LevelMatrix(width, height, '-');
			coverLayer["options"] = boxOptionsMatrix;

			// In row 0 of every column, the field and item type cells get their own codes and the
			// item hitpoints cell is set to '-', overriding the fill characters above.
			for (int col = 0; col < width; col++)
			{
				fieldTypeMatrix.Set(col, 0, "A");

				itemTypesMatrix.Set(col, 0, "o");
				itemLifeMatrix.Set(col, 0, '-');
			}

			adaptiveColorSpawningOffset = 0;
			acsMin = 0;
			acsMax = 0;

			pregameBoosts = new List<BoostType>
			{
				BoostType.ColorSort,
				BoostType.SuperDroneBulletBombRainbow,
				BoostType.PrechargeCompanion
			};

			ingameBoosts = new List<BoostType>
			{
				BoostType.TileClear,
				BoostType.Hailstorm,
				BoostType.SuperDroneDelivery
			};

			spawningSet = new List<SpawningItem>();
			// This value survives when the JSON has no maxCascades key, because LoadFromJson
			// passes the current value as the fallback.
			maxCascades = -1;
			camouflageHitpoints = 0;
			hardModeMinScore = 0;
			hardModeMaxScore = 0;

			if (jsonNode != null)
			{
				LoadFromJson(jsonNode);
			}
		}

		/// <summary>
		/// Call order matters here. ParseCompanion must run before the character lookup, which maps
		/// a Default character from companionType, and ParseBossBattle must run before the
		/// move-limit check that reads hasBoss. Width and height are read before ParseLayers, which
		/// sizes any new matrices with them.
		/// </summary>
		private void LoadFromJson(JSONNode data)
		{
			// Missing keys fall back to LevelDefault.Values; each unboxing cast requires that
			// table to store the exact type expected here.
			maxMoves = data.GetInt(MAX_MOVES, (int) LevelDefault.Values[MAX_MOVES]);
			superMergingEnabled = data.GetBoolean(SUPER_MERGING_ENABLED, (bool) LevelDefault.Values[SUPER_MERGING_ENABLED]);
			width = data.GetInt(WIDTH, 7);
			height = data.GetInt(HEIGHT, 11);

			ParseStars(data[STARS]);

			adaptiveColorSpawningOffset = data.GetInt(ADAPTIVE_COLOR_SPAWNING_OFFSET, 0);
			acsMin = data.GetInt(ACS_MIN, (int) LevelDefault.Values[ACS_MIN]);
			acsMax = data.GetInt(ACS_MAX, (int) LevelDefault.Values[ACS_MAX]);
			maxCascades = data.GetInt(MAX_CASCADES_KEY, maxCascades);

			// An absent boost list yields an empty list, which replaces the three defaults set in
			// the constructor.
			pregameBoosts = ParseToEnumList<BoostType>(data[PREGAME_BOOST]);
			ingameBoosts = ParseToEnumList<BoostType>(data[INGAME_BOOST]);

			ParseLayers(data[LAYERS]);
			ParseConditions(data[CONDITIONS]);
			ParseCompanion(data[COMPANION]);

			ParseItemSpawnPercentages(data[ITEM_SPAWN_PERCENTAGES]);
			ParseItemSpawnMax(data[ITEM_SPAWN_MAX]);
			ParseItemSpawnMin(data[ITEM_SPAWN_MIN]);

			ParsePreventCreation(data[PREVENT_ITEMS]);

			ParseColorSpawningOrder(data[COLOR_SPAWNING_ORDER]);

			ParseSpawningSet(data[SPAWNING_SET_KEY]);
			ParseBossBattle(data[BOSS_BATTLE_KEY]);

			// A missing character key parses as Default. If companionType is a key in
			// characterForCompanionMap, the mapped character replaces Default; otherwise the if
			// fails and characterId stays Default.
			characterId = EnumUtils.ParseEnum<CharacterId>(data.GetString(CHARACTER, CharacterId.Default.ToString()));
			characterSkin = data.GetString(CHARACTER_SKIN, string.Empty);
			CharacterId defaultCharacterId = CharacterId.Fry;
			if (characterId == CharacterId.Default && CharacterIdHelper.characterForCompanionMap.TryGetValue(companionType, out defaultCharacterId))
			{
				characterId = defaultCharacterId;
			}

			// A boss level has its move limit forced to 0, with a warning, whatever value the JSON
			// gave.
			if (hasBoss && maxMoves > 0)
			{
				Log.Warning(
					string.Format("LEVEL {0} IS INVALID:  Boss levels shouldn't have a move limit.", name));
				maxMoves = 0;
			}

			camouflageHitpoints = data.GetInt(CAMOUFLAGE_HITPOINTS_KEY, 0);

			hardModeMinScore = data.GetInt(HARDMODE_MIN_SCORE_KEY, 0);
			hardModeMaxScore = data.GetInt(HARDMODE_MAX_SCORE_KEY, 0);
		}

		/// <summary>
		/// Builds a dictionary for JSON.Serialize that holds every setting under the same keys
		/// LoadFromJson reads, so Clone can rebuild the level from it.
		/// </summary>
		public IDictionary<string, object> Serialize()
		{
			var serializedCompanion = SerializeCompanion();
			var serializedPrevents = SerializePrevents();
			var serializedItemChances = SerializeItemChances();
			var serializedConditions = SerializeConditions();
			var serializedLayers = SerializeLayers();
			var serializedState = SerializeColorSpawningOrder();
			var spawningSet = SerializeSpawningSet();
			var serializedBossBattle = SerializeBossBattle();
			var serializedIngameBoosts = SerializeBoosts(ingameBoosts);
			var serializedPregameBoosts = SerializeBoosts(pregameBoosts);

			var dict = new Dictionary<string, object>
			{
				{ WIDTH, width },
				{ HEIGHT, height },
				{ MAX_MOVES, maxMoves },
				{ SUPER_MERGING_ENABLED, superMergingEnabled },
				{ COMPANION, serializedCompanion },
				{ PREVENT_ITEMS, serializedPrevents },
				{ ITEM_SPAWN_PERCENTAGES, serializedItemChances },
				{ ITEM_SPAWN_MAX, SerializeItemSpawnMax() },
				{ ITEM_SPAWN_MIN, SerializeItemSpawnMin() },
				{ CONDITIONS, serializedConditions },
				{ LAYERS, serializedLayers },
				{ STARS, starThresholds },
				{ ACS_MIN, acsMin },
				{ ACS_MAX, acsMax },
				{ ADAPTIVE_COLOR_SPAWNING_OFFSET, adaptiveColorSpawningOffset },
				{ COLOR_SPAWNING_ORDER, serializedState },
				{ CHARACTER, characterId.ToString() },
				{ CHARACTER_SKIN, characterSkin },
				{ INGAME_BOOST, serializedIngameBoosts },
				{ PREGAME_BOOST, serializedPregameBoosts },
				{ SPAWNING_SET_KEY, spawningSet },
				{ BOSS_BATTLE_KEY, serializedBossBattle },
				{ MAX_CASCADES_KEY, maxCascades },
				{ CAMOUFLAGE_HITPOINTS_KEY, camouflageHitpoints },
				{ HARDMODE_MIN_SCORE_KEY, hardModeMinScore },
				{ HARDMODE_MAX_SCORE_KEY, hardModeMaxScore }
			};

			return dict;
		}

		/// <summary>
		/// For each layer matrix, writes the full serialized rows when it differs from the
		/// LevelDefault matrix of the same layer and type, or when no default exists. A matching
		/// matrix is written as an empty list, which ParseLayers reads back as a copy of the
		/// default.
		/// </summary>
		private Dictionary<string, Dictionary<string, List<string>>> SerializeLayers()
		{
			var layerDict = new Dictionary<string, Dictionary<string, List<string>>>();

			foreach (var layerKVP in _layers)
			{
				var layerType = layerDict[layerKVP.Key] = new Dictionary<string, List<string>>();

				foreach (var matrixKVP in layerKVP.Value)
				{
					LevelMatrix levelMatrix = null;
					var defaultTypeDict = new Dictionary<string, LevelMatrix>();
					// On a miss, TryGetValue sets defaultTypeDict to null and discards the fresh
					// dictionary, hence the null check below.
					LevelDefault.Layers.TryGetValue(layerKVP.Key, out defaultTypeDict);
					if (defaultTypeDict != null)
					{
						defaultTypeDict.TryGetValue(matrixKVP.Key, out levelMatrix);
					}
					if (levelMatrix == null || !levelMatrix.Equals(matrixKVP.Value))
					{
						layerType[matrixKVP.Key] = matrixKVP.Value.Serialize();
					}
					else
					{
						layerType[matrixKVP.Key] = new List<string>();
					}
				}
			}

			return layerDict;
		}

		private List<string> SerializeBoosts(IList<BoostType> boostList)
		{
			var list = new List<string>();
			foreach (var value in boostList)
			{
				list.Add(value.ToString());
			}

			return list;
		}

		private Dictionary<string, object> SerializeCompanion()
		{
			var dict = new Dictionary<string, object>();

			dict[TYPE] = companionType.ToString();
			dict[REQUIRED_CHARGE] = companionRequiredCharge;

			return dict;
		}

		private List<string> SerializeColorSpawningOrder()
		{
			var list = new List<string>();

			foreach (var value in colorSpawningOrder)
			{
				list.Add(value.ToString());
			}

			return list;
		}

		private List<string> SerializePrevents()
		{
			var list = new List<string>();

			foreach (var value in preventItems)
			{
				list.Add(value.ToString());
			}

			return list;
		}

		/// <summary>
		/// Entries equal to the LevelDefault percentage are left out; on load,
		/// ParseItemSpawnPercentages reads each SPAWNING_ITEM_TYPES key from the node with GetInt.
		/// </summary>
		private Dictionary<string, int> SerializeItemChances()
		{
			var chances = new Dictionary<string, int>();

			foreach (var chance in itemSpawnPercentages)
			{
				if (chance.Value != (int) LevelDefault.Values[ITEM_SPAWN_PERCENTAGES])
				{
					chances[chance.Key] = chance.Value;
				}
			}

			return chances;
		}

		/// <summary>
		/// As in SerializeItemChances, values equal to the LevelDefault maximum are left out; on
		/// load, ParseItemSpawnMax reads a missing MIN_MAX_TYPES key as 0.
		/// </summary>
		private Dictionary<string, int> SerializeItemSpawnMax()
		{
			var itemMax = new Dictionary<string, int>();

			foreach (var item in itemMaxSpawnAmount)
			{
				if (item.Value != (int)LevelDefault.Values[ITEM_SPAWN_MAX])
				{
					itemMax[item.Key.ToString()] = item.Value;
				}
			}

			return itemMax;
		}

		private Dictionary<string, int> SerializeItemSpawnMin()
		{
			var itemMin = new Dictionary<string, int>();

			foreach (var item in itemMinSpawnAmount)
			{
				if (item.Value != (int)LevelDefault.Values[ITEM_SPAWN_MIN])
				{
					itemMin[item.Key.ToString()] = item.Value;
				}
			}

			return itemMin;
		}

		/// <summary>
		/// Type conditions use the lower-cased enum name, for example "dirt". Color conditions join
		/// their colors with commas, so colors A and B become the key "A,B". ParseConditions
		/// restores both forms by upper-casing the first letter.
		/// </summary>
		private Dictionary<string, int> SerializeConditions()
		{
			var result = new Dictionary<string, int>();

			foreach (var condition in typeWinningConditions)
			{
				string name = condition.Key.ToString().ToLower();
				result[name] = condition.Value;
			}

			foreach (var condition in colorWinningConditions)
			{
				var colors = condition.colors;
				var key = colors[0].ToString();
				for (int i = 1; i < colors.Count; i++)
				{
					key += "," + colors[i];
				}

				// A second condition with the same color sequence overwrites the first under the
				// same key.
				result[key] = condition.amount;
			}

			return result;
		}

		private List<Dictionary<string, object>> SerializeSpawningSet()
		{
			var result = new List<Dictionary<string, object>>();

			foreach (var spawningItem in spawningSet)
			{
				result.Add(spawningItem.Serialize());
			}

			return result;
		}

		/// <summary>
		/// A missing boss is written as an empty dictionary, which ParseBossBattle skips, so
		/// bossBattle stays null after a round trip.
		/// </summary>
		private object SerializeBossBattle()
		{
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (bossBattle != null)
			{
				result = bossBattle.Serialize();
			}
			return result;
		}

		/// <summary>
		/// Each layer named in the JSON must already exist in _layers, or the dictionary indexer
		/// throws. Within a layer, only the listed matrix types are replaced, and an empty array
		/// requires a LevelDefault matrix for that layer and type.
		/// </summary>
		private void ParseLayers(JSONNode node)
		{
			foreach (var layerKVP in (JSONObject) node)
			{
				var layerKey = layerKVP.Key;
				var layerData = layerKVP.Value;

				var layerObject = _layers[layerKey];

				foreach (var typeKVP in (JSONObject) layerData)
				{
					var typeKey = typeKVP.Key;
					var typeData = typeKVP.Value;

					if (typeData.AsCollection(null).Count == 0)
					{
						// A new LevelMatrix is built from the default matrix instead of storing
						// the default instance itself.
						layerObject[typeKey] = new LevelMatrix(LevelDefault.Layers[layerKey][typeKey]);
					}
					else
					{
						layerObject[typeKey] = new LevelMatrix(typeData, width, height);
					}
				}
			}
		}

		/// <summary>
		/// Clearing first keeps a repeated parse from appending; array elements are added as ints
		/// in file order.
		/// </summary>
		private void ParseStars(JSONNode node)
		{
			starThresholds.Clear();
			if (node != null)
			{
				foreach (var threshold in node.AsCollection())
				{
					starThresholds.Add(threshold.AsInt());
				}
			}
		}

		/// <summary>
		/// Each key is tried first as an item type, then as a comma-separated list of colors; a key
		/// that fits neither is logged and skipped. For example, "dirt" becomes ItemTypeId.Dirt
		/// after UppercaseFirst, while "a,b" is split into two ColorId values.
		/// </summary>
		private void ParseConditions(JSONNode node)
		{
			typeWinningConditions.Clear();
			colorWinningConditions.Clear();

			foreach (var condition in (JSONObject) node)
			{
				var key = condition.Key;

				var value = condition.Value.AsInt();

				try
				{
					var type = EnumUtils.ParseEnum<ItemTypeId>(key.UppercaseFirst());

					typeWinningConditions.Add(type, value);
				}
				catch
				{
					// If any single color fails to parse, the whole key fails and no partial color
					// condition is stored.
					try
					{
						// Must be color combination
						var colorsString = key.Split(',');
						var colors = new List<ColorId>();

						foreach (var colorString in colorsString)
						{
							var color = EnumUtils.ParseEnum<ColorId>(colorString.UppercaseFirst());
							colors.Add(color);
						}

						colorWinningConditions.Add(new ColorWinningCondition{amount = value, colors = colors});
					}
					catch
					{
						Log.Error("Could not parse winning condition for key = " + key + ", name = " +
						          name);
					}
				}
			}
		}

		/// <summary>
		/// A node with no type gets companionType Empty and the default charge of 165. A type that
		/// fails to parse also becomes Empty, but the required charge is still read from the node.
		/// </summary>
		private void ParseCompanion(JSONNode node)
		{
			if (node[TYPE] == null)
			{
				companionType = CompanionTypeId.Empty;
				companionRequiredCharge = 10 * 11 + 55;
				return;
			}

			try
			{
				companionType = EnumUtils.ParseEnum<CompanionTypeId>(node.GetString(TYPE));
			}
			catch (System.Exception e)
			{
				Log.Info("Could not parse companion type id: " + node.GetString(TYPE) + " - " + e.Message);
				companionType = CompanionTypeId.Empty;
			}

			companionRequiredCharge = node.GetInt(REQUIRED_CHARGE);
		}

		/// <summary>
		/// Clearing drops the constructor defaults, so a null node leaves the map empty and a
		/// non-null node leaves exactly the SPAWNING_ITEM_TYPES keys.
		/// </summary>
		private void ParseItemSpawnPercentages(JSONNode node)
		{
			itemSpawnPercentages.Clear();

			if (node != null)
			{
				foreach (var itemType in SPAWNING_ITEM_TYPES)
				{
					itemSpawnPercentages[itemType] = node.GetInt(itemType);
				}
			}
		}

		/// <summary>
		/// Only the MIN_MAX_TYPES keys are read, with 0 for any missing one. Layered, Caged and
		/// Viral are never read from the node and always end at 100.
		/// </summary>
		private void ParseItemSpawnMax(JSONNode node)
		{
			itemMaxSpawnAmount.Clear();

			if (node != null)
			{
				foreach (var type in MIN_MAX_TYPES)
				{
					var key = type.ToString();
					itemMaxSpawnAmount[type] = node.GetInt(key, 0);
				}
			}

			itemMaxSpawnAmount[ItemTypeId.Layered.ToString()] = 100;
			itemMaxSpawnAmount[ItemTypeId.Caged.ToString()] = 100;
			itemMaxSpawnAmount[ItemTypeId.Viral.ToString()] = 100;
		}

		/// <summary>
		/// Unlike the maximum map, no extra keys are added after clearing, so a null node leaves
		/// this map empty.
		/// </summary>
		private void ParseItemSpawnMin(JSONNode node)
		{
			itemMinSpawnAmount.Clear();

			if (node != null)
			{
				foreach (var type in MIN_MAX_TYPES)
				{
					var key = type.ToString();
					itemMinSpawnAmount[type] = node.GetInt(key, 0);
				}
			}
		}

		private void ParsePreventCreation(JSONNode node)
		{
			preventItems = ParseToEnumList<ItemTypeId>(node);
		}

		private void ParseColorSpawningOrder(JSONNode node)
		{
			colorSpawningOrder = ParseToEnumList<ColorId>(node);
		}

		/// <summary>
		/// Entries whose "t" value parses to a type missing from SpawningItem.itemTypes are
		/// skipped. currentItemCount is passed along: each Update gets the value returned by the
		/// previous one, so entry order matters.
		/// </summary>
		void ParseSpawningSet(JSONNode data)
		{
			spawningSet.Clear();
			var currentItemCount = 0;

			foreach (var item in data.AsCollection())
			{
				var rawValue = item.GetString("t");
				var itemType = EnumUtils.ParseEnum<SpawningItemType>(rawValue);

				if (SpawningItem.itemTypes.ContainsKey(itemType))
				{
					var spawningItem = new SpawningItem();
					currentItemCount = spawningItem.Update(item, currentItemCount);
					spawningSet.Add(spawningItem);
				}
			}
		}

		/// <summary>
		/// A null or empty object leaves bossBattle as it was, which after construction is null.
		/// </summary>
		void ParseBossBattle(JSONNode node)
		{
			if (node != null && node.AsDictionary().Count > 0)
			{
				bossBattle = new BossBattle(node);
			}
		}

		/// <summary>
		/// Each string has its first letter upper-cased before parsing. If any entry fails, the
		/// list is cleared and the error logged, so the result is all or nothing; a null node gives
		/// an empty list.
		/// </summary>
		List<T> ParseToEnumList<T>(JSONNode node)
		{
			var result = new List<T>();

			if (node != null)
			{
				try
				{
					foreach (var value in node.AsCollection())
					{
						var enumValue = EnumUtils.ParseEnum<T>(value.AsString().UppercaseFirst());
						result.Add(enumValue);
					}
				}
				catch (System.Exception e)
				{
					result.Clear();

					Log.Error("LEVEL : Failed to parse " + typeof(T), e.Message);
				}
			}

			return result;
		}

		/// <summary>
		/// Follows the same all-or-nothing rule as ParseToEnumList, but reads an object whose keys
		/// become enum values and whose values become ints; a later duplicate key overwrites an
		/// earlier one.
		/// </summary>
		IDictionary<T, int> ParseToEnumIntDict<T>(JSONNode node)
		{
			IDictionary<T, int> result = new Dictionary<T, int>();

			if (node != null)
			{
				try
				{
					foreach (var pair in (JSONObject) node)
					{
						var key = pair.Key;
						var value = pair.Value.AsInt();

						var enumKey = EnumUtils.ParseEnum<T>(key.UppercaseFirst());
						result[enumKey] = value;
					}
				}
				catch (System.Exception e)
				{
					result.Clear();
					Log.Info("LEVEL : " + name + node);
					Log.Error("Failed to parse " + typeof(T), e.Message);
				}
			}

			return result;
		}

		/// <summary>
		/// Returns true if the given ItemType is an objective in this Level.
		/// Returns false if not.
		/// </summary>
		public bool IsObjectiveType(ItemTypeId itemType)
		{
			return typeWinningConditions.ContainsKey(itemType);
		}
		/// <summary>
		/// Returns the normalized hardmode objective score in the range of [hardModeMinScore , hardModeMaxScore].
		/// factor must be in the interval:  0 &lt; factor
		/// Higher values of the factor cause a hardmode objective score closer to hardModeMinScore.
		/// Lower values of the factor cause a hardmode objective score closer to hardModeMaxScore.
		/// return value is floored to a int.
		/// </summary>
		public int GetHardModeObjectiveScore(int hardMode, float factor)
		{
			// percentage equals 1 - (factor / e)^hardMode. For example, with min 100, max 200,
			// factor 1 and hardMode 1, it is 1 - 1/2.718 ≈ 0.632, so the result is 100 +
			// floor(63.2) = 163. hardMode 0 gives percentage 0 and returns hardModeMinScore.
			float percentage = 1 - (1 / UnityEngine.Mathf.Pow(2.7182817f / factor, hardMode));
			Log.DebugFormat("percentage {0}  hardMode {1} factor {2}", percentage, hardMode, factor);
			return hardModeMinScore + UnityEngine.Mathf.FloorToInt((hardModeMaxScore - hardModeMinScore) * percentage);
		}

		/// <summary>
		/// Reads one cell as a string, trying the level's own matrix before LevelDefault.Layers; if
		/// neither has the layer and type, it logs and returns an empty string.
		/// </summary>
		public string GetFromLayer(string layerId, string typeId, int x, int y)
		{
			Dictionary<string, LevelMatrix> layer;
			if (_layers.TryGetValue(layerId, out layer))
			{
				LevelMatrix matrix;
				if (layer.TryGetValue(typeId, out matrix))
				{
					var value = matrix.Get(x, y);

					return value.ToString();
				}
			}

			if (LevelDefault.Layers.TryGetValue(layerId, out layer))
			{
				LevelMatrix matrix;
				if (layer.TryGetValue(typeId, out matrix))
				{
					var value = matrix.Get(x, y);

					return value.ToString();
				}
			}

			Log.Error("LEVEL : Could not get layer '" + layerId + "' and type '" + typeId +
			          "' in level.");
			return string.Empty;
		}

		/// <summary>
		/// Writes to the level's own matrix when it has one. Otherwise, if LevelDefault has that
		/// layer and type, it adds a LevelMatrix built from the default to _layers and writes to
		/// that, not to the stored default instance.
		/// </summary>
		public void SetToLayer(string layerId, string typeId, int x, int y, string value)
		{
			Dictionary<string, LevelMatrix> layer;
			if (_layers.TryGetValue(layerId, out layer))
			{
				LevelMatrix matrix;
				if (layer.TryGetValue(typeId, out matrix))
				{
					matrix.Set(x, y, value);
					return;
				}
			}

			if (LevelDefault.Layers.TryGetValue(layerId, out layer)) // so we can write on default layers
			{
				// The layer id is added here even if the type lookup below fails, which leaves an
				// empty inner dictionary behind.
				if (!_layers.ContainsKey(layerId))
				{
					_layers.Add(layerId, new Dictionary<string, LevelMatrix>());
				}

				LevelMatrix defaultMatrix;
				if (layer.TryGetValue(typeId, out defaultMatrix))
				{
					if (!_layers[layerId].ContainsKey(typeId))
					{
						_layers[layerId].Add(typeId, new LevelMatrix(defaultMatrix));
					}

					_layers[layerId][typeId].Set(x, y, value);
					return;
				}

			}

			Log.Error("LEVEL : Could not set layer '" + layerId + "' and type '" + typeId +
			          "' in level at " + x + "," + y);
		}

		/// <summary>
		/// Returns the matrix instance itself. When the level lacks one, that is the object stored
		/// in LevelDefault.Layers, unlike SetToLayer, which builds a new matrix first. If neither
		/// has it, logs and returns null.
		/// </summary>
		public LevelMatrix GetMatrix(string layerId, string typeId)
		{
			Dictionary<string, LevelMatrix> layer;
			if (_layers.TryGetValue(layerId, out layer))
			{
				LevelMatrix matrix;
				if (layer.TryGetValue(typeId, out matrix))
				{
					return matrix;
				}
			}

			if (LevelDefault.Layers.TryGetValue(layerId, out layer))
			{
				LevelMatrix matrix;
				if (layer.TryGetValue(typeId, out matrix))
				{
					return matrix;
				}
			}

			Log.Error("LEVEL : Could not get layer '" + layerId + "' and type '" + typeId +
			          "' in level.");
			return null;
		}

		/// <summary>
		/// Copies by serializing to a JSON string and parsing that into a new Level, so only what
		/// Serialize writes carries over, and defaults come back the way LoadFromJson applies them.
		/// </summary>
		public ILevel Clone()
		{
			var dict = Serialize();
			var json = JSON.Serialize(dict);
			var jsonNode = JSON.Deserialize(json);
			var level = new Level(name, jsonNode);

			return level;
		}

		/// <summary>
		/// Scans from the highest threshold down and stops at the first one the score reaches. With
		/// thresholds 100, 200 and 300, a score of 250 fails 300, passes 200 and gets 2 stars. A
		/// score below 100 gets 0, as does any list without exactly three entries.
		/// </summary>
		public int GetStarsForScore(int score)
		{
			var stars = 0;

			if (starThresholds != null && starThresholds.Count == 3)
			{
				for (int i = starThresholds.Count - 1; i >= 0; i--)
				{
					if (score >= starThresholds[i])
					{
						stars = i + 1;
						break;
					}
				}
			}

			return stars;
		}

		/// <summary>
		/// Boss settings from the bossBattle JSON object; Serialize writes the same four keys the
		/// node constructor reads, so the data survives Level.Serialize followed by
		/// ParseBossBattle.
		/// </summary>
		public class BossBattle
		{
			const string COLOR_COMBO_LENGTH_KEY = "colorComboLength";
			const string BOSS_HITPOINTS_KEY = "bossHitpoints";
			const string BOSS_CHARACTER_KEY = "bossCharacter";
			const string PLAYER_HITPOINTS_KEY = "playerHitpoints";

			public BossBattle()
			{
			}

			/// <summary>
			/// Missing numeric keys become 0; bossCharacter is parsed from the string without a
			/// fallback value.
			/// </summary>
			public BossBattle(JSONNode node)
			{
				colorComboLength = node.GetInt(COLOR_COMBO_LENGTH_KEY, defaultValue: 0);
				bossHitpoints = node.GetInt(BOSS_HITPOINTS_KEY, defaultValue: 0);
				bossCharacter = EnumUtils.ParseEnum<CharacterId>(node.GetString(BOSS_CHARACTER_KEY));
				playerHitpoints = node.GetInt(PLAYER_HITPOINTS_KEY, defaultValue: 0);
			}

			public int colorComboLength { get; set; }
			public int bossHitpoints { get; set; }
			public CharacterId bossCharacter { get; set; }
			public int playerHitpoints { get; set; }
			public Dictionary<string, object> Serialize()
			{
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				
				dictionary.Add(COLOR_COMBO_LENGTH_KEY, colorComboLength);
				dictionary.Add(BOSS_HITPOINTS_KEY, bossHitpoints);
				dictionary.Add(BOSS_CHARACTER_KEY, bossCharacter.ToString());
				dictionary.Add(PLAYER_HITPOINTS_KEY, playerHitpoints);
				
				return dictionary;
			}
		}
	}
}
