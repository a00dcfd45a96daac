/*
 * Builds the fixed catalogue of 36 drone base parts that DroneData keeps in allDroneBases.
 * InitDroneBases allocates a fresh array and fills every slot with a DronePart whose partIndex
 * equals its slot, so a base can be found by index and reports that same index back. All entries
 * share the part type, in-game position and scale, menu position and footboard offset. They differ
 * in their outline point lists, footboard width, price, ownership flags and image paths. Slots
 * 0–15 are default parts marked bought at 1000 batteries; slots 16–35 are non-default, start
 * unbought and cost 200 batteries.
 */
using UnityEngine;

public static partial class DroneData 
{
	
	/// <summary>
	/// Takes no input and returns nothing; its only effect is assigning allDroneBases. Every call
	/// creates a new array and new DronePart objects, so changes made to the objects of an earlier
	/// array, such as a flipped isBought flag, are not carried over. Calling it again restores the
	/// starting values written here.
	/// </summary>
	private static void InitDroneBases() {
		// The length 36 must stay one more than the highest slot written below, which is 35.
		// Writing a 37th base without enlarging this array throws IndexOutOfRangeException. Any
		// slot left unassigned stays null, because a new reference-type array starts with null in
		// every element.
		allDroneBases = new DronePart[36];
		
		// Slot 0 sets the pattern every later entry follows. colliderPoints is an array of point
		// lists, and in this entry it holds two: one on the positive-x side and one on the
		// negative-x side, with y between about -0.18 and -0.53. Across both lists x runs from
		// -0.88895 to 0.8943376, a span of about 1.78. Multiplied by the 1.8 InGameLocalScale that
		// gives about 3.21, close to this entry's footboard width of 3.17. Later entries, 26 for
		// one, do not keep that closeness, so it is not a fixed rule.
		allDroneBases[0] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(0.7542606f, -0.1831776f),
					new Vector2(0.7434855f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
					new Vector2(0.851237f, -0.1831776f)
				},
				
				new Vector2[] {
					new Vector2(-0.786586f, -0.1831776f),
					new Vector2(-0.8620121f, -0.1885651f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7380979f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 0,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_0",
			smallImagePath = "Drones/SmallBases/smallBase_0",
		};
		
		// Slot 1 has the most detailed outlines in the first half of the catalogue: thirteen
		// points on the positive-x side and eleven on the negative-x side. The top edge climbs to
		// y = -0.09697636 near x = ±0.57. Like slots 0–15, it is bought, default and priced at
		// 1000 batteries, and its footboard width is 3.17.
		allDroneBases[1] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(0.6518967f, -0.1239142f),
					new Vector2(0.5926334f, -0.09697636f),
					new Vector2(0.571083f, -0.09697636f),
					new Vector2(0.5441452f, -0.1131391f),
						new Vector2(0.5441452f, -0.1293018f),
					new Vector2(0.5549203f, -0.1508521f),
					new Vector2(0.7003849f, -0.2639912f),
						new Vector2(0.7758109f, -0.4094558f),
					new Vector2(0.7327103f, -0.5010446f),
					new Vector2(0.7488731f, -0.53337f),
					new Vector2(0.8835624f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
						new Vector2(0.8943376f, -0.5064321f)
				},
				
				new Vector2[] {
					new Vector2(-0.53337f, -0.140077f),
					new Vector2(-0.53337f, -0.1239142f),
					new Vector2(-0.5387576f, -0.1131391f),
					new Vector2(-0.571083f, -0.09697636f),
						new Vector2(-0.6303464f, -0.1077515f),
					new Vector2(-0.88895f, -0.4902694f),
					new Vector2(-0.88895f, -0.5225949f),
					new Vector2(-0.8835624f, -0.53337f),
						new Vector2(-0.7273228f, -0.5279824f),
					new Vector2(-0.7650357f, -0.4310061f),
					new Vector2(-0.7165476f, -0.2963167f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 1,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_1",
			smallImagePath = "Drones/SmallBases/smallBase_1",
		};
		
		// Slot 2 reuses exactly the two point lists of slot 0 in the opposite order, with the
		// negative-x outline first. Because list order changes from entry to entry, code that
		// reads colliderPoints cannot assume that list 0 is a given side. Apart from partIndex and
		// the image paths, every other field matches slot 0.
		allDroneBases[2] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(-0.786586f, -0.1831776f),
					new Vector2(-0.8620121f, -0.1885651f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7380979f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(0.7542606f, -0.1831776f),
					new Vector2(0.7434855f, -0.53337f),
					new Vector2(0.8943376f, -0.5279824f),
					new Vector2(0.851237f, -0.1831776f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 2,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_2",
			smallImagePath = "Drones/SmallBases/smallBase_2",
		};
		
		// Slot 3 has a six-point outline on the negative side and a seven-point outline on the
		// positive side, and both reach down to y = -0.5279824 rather than -0.53337. Its outer x
		// reaches ±0.926663, slightly wider than slot 0. The footboard width still stays at 3.17.
		allDroneBases[3] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.8081364f, -0.4256185f),
					new Vector2(-0.7650357f, -0.1562397f),
					new Vector2(-0.8620121f, -0.1454646f),
					new Vector2(-0.926663f, -0.5279824f),
					new Vector2(-0.7650357f, -0.5279824f),
					new Vector2(-0.7488731f, -0.4525564f)
				},
				
				new Vector2[] {
					new Vector2(0.8404619f, -0.1454646f),
					new Vector2(0.7919737f, -0.1454646f),
					new Vector2(0.8135239f, -0.3986806f),
					new Vector2(0.7542606f, -0.4417812f),
					new Vector2(0.7704234f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.926663f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 3,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_3",
			smallImagePath = "Drones/SmallBases/smallBase_3",
		};
		
		// Slot 4 lists the negative-x outline first. Both outlines climb to y = -0.09697636 at an
		// inner edge near x = ±0.47, which is closer to the centre than in most entries. The lower
		// corners sit at -0.53337 on both sides.
		allDroneBases[4] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.4741067f, -0.1454646f),
					new Vector2(-0.4741067f, -0.09697636f),
					new Vector2(-0.6141837f, -0.09697636f),
					new Vector2(-0.88895f, -0.4848818f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.6626718f, -0.5279824f),
					new Vector2(-0.6896097f, -0.3609676f)
				},
				
				new Vector2[] {
					new Vector2(0.5872458f, -0.09697636f),
					new Vector2(0.4741067f, -0.1023639f),
					new Vector2(0.4741067f, -0.1454646f),
					new Vector2(0.6896097f, -0.53337f),
					new Vector2(0.8835624f, -0.53337f),
					new Vector2(0.8943376f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 4,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_4",
			smallImagePath = "Drones/SmallBases/smallBase_4",
		};
		
		// Slot 5's outlines rise higher than most, reaching y = -0.02693788 near x = ±0.67–0.69.
		// The negative side has five points and the positive side six. All other fields follow the
		// shared default-part pattern: bought, default, 1000 batteries and a footboard width of
		// 3.17.
		allDroneBases[5] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.6680594f, -0.02693788f),
					new Vector2(-0.6949973f, -0.02693788f),
					new Vector2(-0.7165476f, -0.04848818f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.6626718f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(0.7165476f, -0.04848818f),
					new Vector2(0.6788346f, -0.02693788f),
					new Vector2(0.6465091f, -0.05387576f),
					new Vector2(0.673447f, -0.5225949f),
					new Vector2(0.6842221f, -0.53337f),
					new Vector2(0.88895f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 5,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_5",
			smallImagePath = "Drones/SmallBases/smallBase_5",
		};
		
		// Slot 6 lists the positive-x outline first, and each side has six points. The inner edges
		// are vertical, running from y = -0.1616273 to -0.53337 at x = 0.6680594 on one side and x
		// = -0.673447 on the other. The footboard width is 3.17.
		allDroneBases[6] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.7273228f, -0.1508521f),
					new Vector2(0.6680594f, -0.1616273f),
					new Vector2(0.6680594f, -0.53337f),
					new Vector2(0.8081364f, -0.5118197f),
					new Vector2(0.8296867f, -0.53337f),
					new Vector2(0.88895f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(-0.673447f, -0.53337f),
					new Vector2(-0.673447f, -0.1616273f),
					new Vector2(-0.7327103f, -0.1508521f),
					new Vector2(-0.8943376f, -0.5279824f),
					new Vector2(-0.8350742f, -0.53337f),
					new Vector2(-0.8135239f, -0.5064321f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 6,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_6",
			smallImagePath = "Drones/SmallBases/smallBase_6",
		};
		
		// Slot 7 has a nine-point outline on the negative side and a seven-point outline on the
		// positive side. Its top edges match slot 4 at y = -0.09697636, while its lower points
		// differ. It is the last of slots 0–7, which all share the footboard width of 3.17.
		allDroneBases[7] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.4741067f, -0.1454646f),
					new Vector2(-0.4741067f, -0.09697636f),
					new Vector2(-0.6141837f, -0.09697636f),
					new Vector2(-0.8620121f, -0.4471688f),
					new Vector2(-0.8620121f, -0.495657f),
					new Vector2(-0.6896097f, -0.53337f),
						new Vector2(-0.6626718f, -0.495657f),
					new Vector2(-0.7596482f, -0.4471688f),
					new Vector2(-0.7273228f, -0.317867f)
				},
				
				new Vector2[] {
					new Vector2(0.5872458f, -0.09697636f),
					new Vector2(0.4741067f, -0.1185267f),
					new Vector2(0.4848818f, -0.1508521f),
					new Vector2(0.7704234f, -0.4525564f),
					new Vector2(0.6842221f, -0.5064321f),
					new Vector2(0.6949973f, -0.53337f),
					new Vector2(0.8673997f, -0.4848818f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 7,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_7",
			smallImagePath = "Drones/SmallBases/smallBase_7",
		};
		
		// Slot 8 is the first entry whose footboard width departs from 3.17; it is 3.54. Its
		// outlines reach from y = -0.02693788 down to -0.53337. The outer x reaches 0.9805388 on
		// the positive side and -0.9751512 on the negative side, wider than slots 0–7.
		allDroneBases[8] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.7219352f, -0.03232545f),
					new Vector2(0.7003849f, -0.02693788f),
					new Vector2(0.5603079f, -0.1562397f),
					new Vector2(0.7273228f, -0.4579439f),
					new Vector2(0.6788346f, -0.5010446f),
					new Vector2(0.6949973f, -0.53337f),
					new Vector2(0.9805388f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(-0.5549203f, -0.1454646f),
					new Vector2(-0.6949973f, -0.02693788f),
					new Vector2(-0.7380979f, -0.04310061f),
					new Vector2(-0.7273228f, -0.1616273f),
					new Vector2(-0.9751512f, -0.4902694f),
					new Vector2(-0.9697636f, -0.53337f),
					new Vector2(-0.673447f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 8,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.54f, 0.1f),
			imagePath = "Drones/Bases/droneBase_8",
			smallImagePath = "Drones/SmallBases/smallBase_8",
		};
		
		// Slot 9 has four point lists instead of two. The first two are the main negative and
		// positive outlines. The last two are small shapes near x = ±0.76–0.79, y = -0.38 to
		// -0.46; the third has only three points and the fourth has four. Code that walks
		// colliderPoints has to handle any number of lists, not exactly two.
		allDroneBases[9] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7380979f, -0.2963167f),
					new Vector2(-0.5603079f, -0.1346894f),
					new Vector2(-0.5603079f, -0.1131391f),
					new Vector2(-0.5818582f, -0.09158879f),
					new Vector2(-0.851237f, -0.2208906f),
					new Vector2(-0.8620121f, -0.5279824f),
					new Vector2(-0.6572843f, -0.5279824f),
						new Vector2(-0.6465091f, -0.5172073f)
				},
				
				new Vector2[] {
					new Vector2(0.8620121f, -0.2208906f),
					new Vector2(0.673447f, -0.09697636f),
					new Vector2(0.5603079f, -0.1239142f),
					new Vector2(0.5603079f, -0.1293018f),
					new Vector2(0.7488731f, -0.3232546f),
					new Vector2(0.6249588f, -0.53337f),
					new Vector2(0.8673997f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(0.7811985f, -0.3825179f),
					new Vector2(0.7596482f, -0.4579439f),
					new Vector2(0.7650357f, -0.4633315f)
				},
				
				new Vector2[] {
					new Vector2(-0.7811985f, -0.3825179f),
					new Vector2(-0.786586f, -0.3825179f),
					new Vector2(-0.7650357f, -0.4579439f),
					new Vector2(-0.7596482f, -0.4525564f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 9,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_9",
			smallImagePath = "Drones/SmallBases/smallBase_9",
		};
		
		// Slot 10 returns to two lists, eight points on the negative side and nine on the
		// positive. The top reaches y = -0.05387576 on both sides, and the outer x reaches about
		// ±0.93. Its footboard width is 3.17.
		allDroneBases[10] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.786586f, -0.4148434f),
					new Vector2(-0.7327103f, -0.07003848f),
					new Vector2(-0.786586f, -0.05387576f),
					new Vector2(-0.926663f, -0.2639912f),
					new Vector2(-0.9320506f, -0.5172073f),
					new Vector2(-0.9212755f, -0.5279824f),
					new Vector2(-0.6949973f, -0.5279824f),
						new Vector2(-0.7327103f, -0.4525564f)
				},
				
				new Vector2[] {
					new Vector2(0.8458494f, -0.08081364f),
					new Vector2(0.7596482f, -0.05387576f),
					new Vector2(0.7327103f, -0.06465091f),
						new Vector2(0.8081364f, -0.35558f),
					new Vector2(0.7057725f, -0.5172073f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.9158879f, -0.5279824f),
					new Vector2(0.926663f, -0.5010446f),
					new Vector2(0.9290219f, -0.3071586f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 10,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_10",
			smallImagePath = "Drones/SmallBases/smallBase_10",
		};
		
		// Slot 11 has six points on the negative side and seven on the positive side. The outer x
		// reaches -0.9589885 and 0.9643761, and the footboard widens to 3.47. The values for
		// price, ownership and positions are the same as in slots 0–15.
		allDroneBases[11] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7327103f, -0.09158879f),
					new Vector2(-0.7704234f, -0.07542606f),
					new Vector2(-0.9105003f, -0.2262782f),
					new Vector2(-0.8620121f, -0.3070918f),
					new Vector2(-0.9589885f, -0.53337f),
					new Vector2(-0.6949973f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(0.8673997f, -0.3017043f),
					new Vector2(0.926663f, -0.2208906f),
					new Vector2(0.8027488f, -0.07542606f),
					new Vector2(0.7434855f, -0.07542606f),
					new Vector2(0.7003849f, -0.5225949f),
					new Vector2(0.71116f, -0.53337f),
					new Vector2(0.9643761f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 11,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.47f, 0.1f),
			imagePath = "Drones/Bases/droneBase_11",
			smallImagePath = "Drones/SmallBases/smallBase_11",
		};
		
		// Slot 12 has a four-point outline on the negative side and a six-point outline on the
		// positive side. The lowest points sit at y = -0.5279824, and the footboard width is 3.33.
		allDroneBases[12] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.6249588f, -0.1670149f),
					new Vector2(-0.6465091f, -0.1616273f),
					new Vector2(-0.9158879f, -0.5279824f),
					new Vector2(-0.7704234f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(0.6518967f, -0.1562397f),
					new Vector2(0.6303464f, -0.1616273f),
					new Vector2(0.6303464f, -0.2586036f),
					new Vector2(0.786586f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.8242991f, -0.3340297f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 12,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.33f, 0.1f),
			imagePath = "Drones/Bases/droneBase_12",
			smallImagePath = "Drones/SmallBases/smallBase_12",
		};
		
		// Slot 13 has three point lists. The third is a small five-point shape on the negative
		// side, near x = -0.80 to -0.82 and y = -0.34 to -0.40. Its lowest points reach y =
		// -0.5441452, the lowest in the catalogue. The footboard width is 3.53.
		allDroneBases[13] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.7973612f, -0.1993403f),
					new Vector2(0.6141837f, -0.1724024f),
					new Vector2(0.7057725f, -0.5441452f),
					new Vector2(0.9536009f, -0.5441452f)
				},
				
				new Vector2[] {
					new Vector2(-0.6195712f, -0.1724024f),
					new Vector2(-0.7919737f, -0.1993403f),
					new Vector2(-0.9589885f, -0.5279824f),
					new Vector2(-0.9536009f, -0.5387576f),
					new Vector2(-0.6680594f, -0.5441452f),
					new Vector2(-0.6896097f, -0.4579439f)
				},
				
				new Vector2[] {
					new Vector2(-0.7973612f, -0.3448049f),
					new Vector2(-0.8081364f, -0.3771303f),
					new Vector2(-0.8189116f, -0.3825179f),
					new Vector2(-0.8242991f, -0.4040682f),
					new Vector2(-0.8189116f, -0.4040682f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 13,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.53f, 0.1f),
			imagePath = "Drones/Bases/droneBase_13",
			smallImagePath = "Drones/SmallBases/smallBase_13",
		};
		
		// Slot 14 has nine points on each side, listing the positive-x outline first. The outer x
		// reaches 0.9428258 and -0.9374382, and the footboard is 3.56 wide.
		allDroneBases[14] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.5980209f, -0.1616273f),
					new Vector2(0.5980209f, -0.2747664f),
					new Vector2(0.7596482f, -0.4471688f),
					new Vector2(0.7650357f, -0.4471688f),
					new Vector2(0.6842221f, -0.495657f),
					new Vector2(0.7003849f, -0.53337f),
					new Vector2(0.9320506f, -0.53337f),
					new Vector2(0.9428258f, -0.5225949f),
					new Vector2(0.8135239f, -0.1939527f)
				},
				
				new Vector2[] {
					new Vector2(-0.5980209f, -0.1670149f),
					new Vector2(-0.6141837f, -0.1616273f),
					new Vector2(-0.6788346f, -0.2262782f),
						new Vector2(-0.7650357f, -0.1831776f),
					new Vector2(-0.9374382f, -0.53337f),
					new Vector2(-0.6842221f, -0.53337f),
					new Vector2(-0.6788346f, -0.4902694f),
					new Vector2(-0.7488731f, -0.4525564f),
					new Vector2(-0.5980209f, -0.2693788f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 14,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.56f, 0.1f),
			imagePath = "Drones/Bases/droneBase_14",
			smallImagePath = "Drones/SmallBases/smallBase_14",
		};
		
		// Slot 15 is the last default part, so it is still marked bought and priced at 1000
		// batteries. Its negative-side outline has eleven points and its positive side nine, and
		// the outer x reaches about ±0.97. The footboard width is 3.38.
		allDroneBases[15] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.71116f, -0.2370533f),
					new Vector2(-0.71116f, -0.2101155f),
					new Vector2(-0.8242991f, -0.1993403f),
					new Vector2(-0.8673997f, -0.215503f),
					new Vector2(-0.88895f, -0.4202309f),
					new Vector2(-0.9643761f, -0.495657f),
					new Vector2(-0.9643761f, -0.5279824f),
					new Vector2(-0.7219352f, -0.53337f),
					new Vector2(-0.71116f, -0.5225949f),
					new Vector2(-0.71116f, -0.4848818f),
					new Vector2(-0.7973612f, -0.4256185f)
				},
				
				new Vector2[] {
					new Vector2(0.8566245f, -0.2047279f),
					new Vector2(0.7488731f, -0.1993403f),
					new Vector2(0.7165476f, -0.2316658f),
					new Vector2(0.7165476f, -0.2478285f),
						new Vector2(0.7758109f, -0.2639912f),
					new Vector2(0.8027488f, -0.4148434f),
					new Vector2(0.7165476f, -0.4902694f),
					new Vector2(0.7165476f, -0.53337f),
					new Vector2(0.9697636f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = true,
			partIndex = 15,
			price = new Price() {
				batteries = 1000u
			},
			isDefaultPart = true,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.38f, 0.1f),
			imagePath = "Drones/Bases/droneBase_15",
			smallImagePath = "Drones/SmallBases/smallBase_15",
		};
		
		// Slot 16 begins the second group, which runs through slot 35. These entries set isBought
		// and isDefaultPart to false and drop the price to 200 batteries, while positions, scale
		// and footboard offset stay the same as before. The outlines have five and six points, and
		// the footboard width is 3.43.
		allDroneBases[16] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7704234f, -0.1508521f),
					new Vector2(-0.8458494f, -0.1454646f),
					new Vector2(-0.9374382f, -0.4741067f),
					new Vector2(-0.9320506f, -0.53337f),
					new Vector2(-0.7273228f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(0.88895f, -0.4310061f),
					new Vector2(0.8566245f, -0.1508521f),
					new Vector2(0.786586f, -0.1454646f),
					new Vector2(0.7273228f, -0.53337f),
					new Vector2(0.9428258f, -0.53337f),
					new Vector2(0.9212755f, -0.4579439f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 16,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.43f, 0.1f),
			imagePath = "Drones/Bases/droneBase_16",
			smallImagePath = "Drones/SmallBases/smallBase_16",
		};
		
		// Slot 17 is the first base whose outlines pass beyond |x| = 1, reaching -1.023639 and
		// 1.023639. Across the two lists x therefore spans about 2.05, or about 3.68 after the 1.8
		// scale, against a footboard width of 3.54.
		allDroneBases[17] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7758109f, -0.1023639f),
					new Vector2(-1.007477f, -0.2747664f),
					new Vector2(-0.9913139f, -0.4040682f),
					new Vector2(-0.9536009f, -0.3717427f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8027488f, -0.5225949f)
				},
				
				new Vector2[] {
					new Vector2(0.9428258f, -0.4310061f),
					new Vector2(0.9913139f, -0.4040682f),
					new Vector2(0.8620121f, -0.1023639f),
					new Vector2(0.7758109f, -0.1023639f),
					new Vector2(0.8781748f, -0.3771303f),
					new Vector2(0.7973612f, -0.4417812f),
					new Vector2(0.8027488f, -0.5279824f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.018252f, -0.4687191f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 17,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.54f, 0.1f),
			imagePath = "Drones/Bases/droneBase_17",
			smallImagePath = "Drones/SmallBases/smallBase_17",
		};
		
		// Slot 18 lists the positive-x outline first, with five points, and the negative side has
		// six. The outer x stays within about ±0.92, and the footboard width is 3.39.
		allDroneBases[18] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.8296867f, -0.140077f),
					new Vector2(0.7596482f, -0.1454646f),
					new Vector2(0.7219352f, -0.53337f),
					new Vector2(0.9158879f, -0.53337f),
					new Vector2(0.88895f, -0.2478285f)
				},
				
				new Vector2[] {
					new Vector2(-0.7488731f, -0.1454646f),
					new Vector2(-0.8135239f, -0.140077f),
					new Vector2(-0.9212755f, -0.5225949f),
					new Vector2(-0.7273228f, -0.53337f),
					new Vector2(-0.7219352f, -0.495657f),
					new Vector2(-0.7811985f, -0.4417812f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 18,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.39f, 0.1f),
			imagePath = "Drones/Bases/droneBase_18",
			smallImagePath = "Drones/SmallBases/smallBase_18",
		};
		
		// Slot 19 has seven points on each side. The outer x reaches 1.023639 and -1.018252, and
		// the footboard is 3.75 wide. Like the whole second group, it starts unbought at 200
		// batteries.
		allDroneBases[19] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.9428258f, -0.4310061f),
					new Vector2(0.9913139f, -0.4040682f),
					new Vector2(0.8566245f, -0.1077515f),
					new Vector2(0.7273228f, -0.09697636f),
					new Vector2(0.8081364f, -0.5279824f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.018252f, -0.4687191f)
				},
				
				new Vector2[] {
					new Vector2(-0.7219352f, -0.1023639f),
					new Vector2(-1.002089f, -0.2747664f),
					new Vector2(-0.9805388f, -0.393293f),
					new Vector2(-0.9212755f, -0.4256185f),
					new Vector2(-0.9913139f, -0.4471688f),
					new Vector2(-1.018252f, -0.5279824f),
					new Vector2(-0.786586f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 19,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_19",
			smallImagePath = "Drones/SmallBases/smallBase_19",
		};
		
		// Slot 20 has a six-point outline on the positive side and a five-point outline on the
		// negative side. The outer x reaches 0.9913139 and -0.9859264, and the footboard width is
		// 3.49.
		allDroneBases[20] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.9051127f, -0.2963167f),
					new Vector2(0.9428258f, -0.2316658f),
					new Vector2(0.88895f, -0.140077f),
					new Vector2(0.8081364f, -0.140077f),
					new Vector2(0.7057725f, -0.5279824f),
					new Vector2(0.9913139f, -0.5225949f)
				},
				
				new Vector2[] {
					new Vector2(-0.7380979f, -0.2532161f),
					new Vector2(-0.786586f, -0.140077f),
					new Vector2(-0.88895f, -0.1508521f),
					new Vector2(-0.9859264f, -0.53337f),
					new Vector2(-0.7057725f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 20,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.49f, 0.1f),
			imagePath = "Drones/Bases/droneBase_20",
			smallImagePath = "Drones/SmallBases/smallBase_20",
		};
		
		// Slot 21 has one of the simplest shapes in the catalogue, with four points on the
		// negative side and five on the positive side, both with their top near y = -0.145. The
		// footboard width is 3.32.
		allDroneBases[21] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7650357f, -0.1616273f),
					new Vector2(-0.851237f, -0.1454646f),
					new Vector2(-0.9320506f, -0.53337f),
					new Vector2(-0.7165476f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(0.8566245f, -0.1454646f),
					new Vector2(0.7488731f, -0.1508521f),
					new Vector2(0.786586f, -0.3717427f),
					new Vector2(0.7165476f, -0.53337f),
					new Vector2(0.9320506f, -0.53337f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 21,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.32f, 0.1f),
			imagePath = "Drones/Bases/droneBase_21",
			smallImagePath = "Drones/SmallBases/smallBase_21",
		};
		
		// Slot 22 has five points on the negative side and seven on the positive side, with both
		// tops at about y = -0.1454646. Although it is a non-default, unbought part, its footboard
		// width is 3.17, the same as most default bases.
		allDroneBases[22] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7973612f, -0.1454646f),
					new Vector2(-0.8835624f, -0.17779f),
					new Vector2(-0.8835624f, -0.53337f),
					new Vector2(-0.7758109f, -0.53337f),
						new Vector2(-0.7596482f, -0.5172073f)
				},
				
				new Vector2[] {
					new Vector2(0.8242991f, -0.1454646f),
					new Vector2(0.7811985f, -0.1454646f),
					new Vector2(0.7650357f, -0.3448049f),
					new Vector2(0.8189116f, -0.3825179f),
					new Vector2(0.7650357f, -0.5225949f),
					new Vector2(0.7704234f, -0.53337f),
					new Vector2(0.8835624f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 22,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_22",
			smallImagePath = "Drones/SmallBases/smallBase_22",
		};
		
		// Slot 23's negative-side list has six points and includes a vertical edge at x =
		// -0.7758109. The positive side mirrors that edge at x = 0.7758109 with four points. The
		// footboard width is 3.17.
		allDroneBases[23] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(-0.7811985f, -0.1454646f),
					new Vector2(-0.8566245f, -0.1562397f),
					new Vector2(-0.8943376f, -0.5279824f),
					new Vector2(-0.88895f, -0.53337f),
					new Vector2(-0.7758109f, -0.53337f),
					new Vector2(-0.7758109f, -0.1508521f)
				},
				
				new Vector2[] {
					new Vector2(0.7758109f, -0.1454646f),
					new Vector2(0.7758109f, -0.53337f),
					new Vector2(0.8943376f, -0.53337f),
					new Vector2(0.851237f, -0.1454646f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 23,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_23",
			smallImagePath = "Drones/SmallBases/smallBase_23",
		};
		
		// Slot 24 has two four-point outlines, positive side first, and their outer x reaches
		// ±0.99. The footboard width is 3.6.
		allDroneBases[24] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.7596482f, -0.140077f),
					new Vector2(0.7596482f, -0.53337f),
					new Vector2(0.9913139f, -0.53337f),
					new Vector2(0.8727873f, -0.1131391f)
				},
				
				new Vector2[] {
					new Vector2(-0.8673997f, -0.1131391f),
					new Vector2(-0.9859264f, -0.5225949f),
					new Vector2(-0.7488731f, -0.53337f),
					new Vector2(-0.7488731f, -0.1131391f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 24,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.6f, 0.1f),
			imagePath = "Drones/Bases/droneBase_24",
			smallImagePath = "Drones/SmallBases/smallBase_24",
		};
		
		// Slot 25 has five points on the positive side and six on the negative side, with the
		// outer x reaching about ±0.99 at the top and bottom. The footboard width is 3.53.
		allDroneBases[25] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.9697636f, -0.1508521f),
					new Vector2(0.7919737f, -0.1131391f),
					new Vector2(0.7596482f, -0.140077f),
						new Vector2(0.7542606f, -0.53337f),
					new Vector2(0.9859264f, -0.53337f)
				},
				
				new Vector2[] {
					new Vector2(-0.9536009f, -0.1239142f),
					new Vector2(-0.9805388f, -0.1670149f),
						new Vector2(-0.8997251f, -0.3986806f),
						new Vector2(-0.9859264f, -0.53337f),
					new Vector2(-0.7488731f, -0.53337f),
					new Vector2(-0.7704234f, -0.1131391f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 25,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.53f, 0.1f),
			imagePath = "Drones/Bases/droneBase_25",
			smallImagePath = "Drones/SmallBases/smallBase_25",
		};
		
		// Slot 26 is the widest base. Its outlines reach 1.109841 and -1.104453, spanning about
		// 2.21, which is about 3.99 after the 1.8 scale. Its footboard is 4.18 wide, the largest
		// value set in this method, so a footboard width is not simply the scaled outline span.
		// The negative side has ten points and the positive side seven.
		allDroneBases[26] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.8566245f, -0.09158879f),
					new Vector2(0.7542606f, -0.09697636f),
					new Vector2(0.71116f, -0.1939527f),
					new Vector2(0.9212755f, -0.4256185f),
					new Vector2(0.8404619f, -0.4579439f),
						new Vector2(0.8835624f, -0.5279824f),
					new Vector2(1.109841f, -0.5225949f)
				},
				
				new Vector2[] {
					new Vector2(-0.7057725f, -0.1939527f),
					new Vector2(-0.7542606f, -0.09158879f),
					new Vector2(-0.851237f, -0.1077515f),
					new Vector2(-0.851237f, -0.1724024f),
					new Vector2(-0.8242991f, -0.17779f),
					new Vector2(-0.8350742f, -0.17779f),
					new Vector2(-1.104453f, -0.5279824f),
					new Vector2(-0.8620121f, -0.5279824f),
					new Vector2(-0.8296867f, -0.4579439f),
					new Vector2(-0.9051127f, -0.4256185f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 26,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(4.18f, 0.1f),
			imagePath = "Drones/Bases/droneBase_26",
			smallImagePath = "Drones/SmallBases/smallBase_26",
		};
		
		// Slot 27 reaches the same outer x as slot 26, 1.109841 and -1.104453, with four points on
		// the positive side and seven on the negative side. Its footboard is 3.99 wide, narrower
		// than slot 26 despite the same span.
		allDroneBases[27] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.8296867f, -0.09158879f),
					new Vector2(0.7165476f, -0.1562397f),
					new Vector2(0.8781748f, -0.5279824f),
					new Vector2(1.109841f, -0.5118197f)
				},
				
				new Vector2[] {
					new Vector2(-0.7057725f, -0.1993403f),
					new Vector2(-0.7650357f, -0.09697636f),
					new Vector2(-0.851237f, -0.1077515f),
					new Vector2(-1.104453f, -0.5118197f),
					new Vector2(-0.88895f, -0.5279824f),
					new Vector2(-0.8296867f, -0.4633315f),
					new Vector2(-0.8835624f, -0.4040682f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 27,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.99f, 0.1f),
			imagePath = "Drones/Bases/droneBase_27",
			smallImagePath = "Drones/SmallBases/smallBase_27",
		};
		
		// Slot 28's two lists are uneven: seven points on the positive side and only four on the
		// negative side. The outer x reaches -1.034415 and 1.029027, and the footboard width is
		// 3.75.
		allDroneBases[28] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.9051127f, -0.1562397f),
					new Vector2(0.7650357f, -0.1454646f),
					new Vector2(0.7596482f, -0.2478285f),
					new Vector2(0.8458494f, -0.5225949f),
					new Vector2(1.023639f, -0.5279824f),
					new Vector2(1.029027f, -0.4579439f),
					new Vector2(0.8943376f, -0.2639912f)
				},
				
				new Vector2[] {
					new Vector2(-1.034415f, -0.4687191f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8027488f, -0.4741067f),
					new Vector2(-0.7650357f, -0.1454646f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 28,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_28",
			smallImagePath = "Drones/SmallBases/smallBase_28",
		};
		
		// Slot 29 has seven points on the positive side and six on the negative side. The outer x
		// stays within about ±0.94, and the footboard width is 3.36.
		allDroneBases[29] = new DronePart() {
			colliderPoints = new Vector2[][] {
				new Vector2[] {
					new Vector2(0.8458494f, -0.1293018f),
					new Vector2(0.7650357f, -0.1293018f),
					new Vector2(0.7811985f, -0.4094558f),
					new Vector2(0.71116f, -0.4579439f),
					new Vector2(0.71116f, -0.5225949f),
					new Vector2(0.9374382f, -0.5279824f),
					new Vector2(0.9428258f, -0.4902694f)
				},
				
				new Vector2[] {
					new Vector2(-0.8027488f, -0.3879054f),
					new Vector2(-0.7488731f, -0.1346894f),
					new Vector2(-0.8566245f, -0.1346894f),
					new Vector2(-0.9374382f, -0.5279824f),
					new Vector2(-0.7057725f, -0.5279824f),
						new Vector2(-0.7057725f, -0.4525564f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 29,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.36f, 0.1f),
			imagePath = "Drones/Bases/droneBase_29",
			smallImagePath = "Drones/SmallBases/smallBase_29",
		};
		
		// Slot 30 lists seven points on the positive side and six on the negative side. Its tops
		// reach y = -0.1239142 and -0.1185267, and the footboard width is 3.47.
		allDroneBases[30] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(0.7704234f, -0.4202309f),
					new Vector2(0.8727873f, -0.1670149f),
					new Vector2(0.8458494f, -0.1239142f),
					new Vector2(0.71116f, -0.1670149f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.9320506f, -0.5279824f),
					new Vector2(0.9374382f, -0.4902694f)
				},
				
				new Vector2[] {
					new Vector2(-0.8673997f, -0.1185267f),
					new Vector2(-0.7811985f, -0.4202309f),
					new Vector2(-0.9158879f, -0.4579439f),
					new Vector2(-0.9428258f, -0.5279824f),
					new Vector2(-0.7165476f, -0.5279824f),
					new Vector2(-0.6949973f, -0.2316658f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 30,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.47f, 0.1f),
			imagePath = "Drones/Bases/droneBase_30",
			smallImagePath = "Drones/SmallBases/smallBase_30",
		};
		
		// Slot 31 has two four-point outlines, positive side first. Its positive side bottoms out
		// at y = -0.5156623 and -0.5172073 rather than -0.5279824, so the bottom edges of the two
		// sides are not level. The footboard width is 3.5.
		allDroneBases[31] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(0.8727873f, -0.1508521f),
					new Vector2(0.7811985f, -0.1508521f),
					new Vector2(0.708082f, -0.5156623f),
					new Vector2(0.9482133f, -0.5172073f)
				},
				
				new Vector2[] {
					new Vector2(-0.7473204f, -0.1477718f),
					new Vector2(-0.8527756f, -0.144683f),
					new Vector2(-0.9374382f, -0.5279824f),
					new Vector2(-0.71116f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 31,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.5f, 0.1f),
			imagePath = "Drones/Bases/droneBase_31",
			smallImagePath = "Drones/SmallBases/smallBase_31",
		};
		
		// Slot 32 has two four-point outlines, and their outer x reaches 1.034415 and -1.023639.
		// The footboard is 3.75 wide, which matches slots 19 and 28.
		allDroneBases[32] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(0.8620121f, -0.1454646f),
					new Vector2(0.7704234f, -0.1454646f),
					new Vector2(0.8727873f, -0.5279824f),
					new Vector2(1.034415f, -0.5225949f)
				},
				
				new Vector2[] {
					new Vector2(-0.88895f, -0.1454646f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8781748f, -0.5279824f),
					new Vector2(-0.7650357f, -0.1616273f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 32,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.75f, 0.1f),
			imagePath = "Drones/Bases/droneBase_32",
			smallImagePath = "Drones/SmallBases/smallBase_32",
		};
		
		// Slot 33 lists the negative-x outline first; each side has four points. The outer x
		// reaches ±1.023639, and the footboard width is 3.65.
		allDroneBases[33] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(-0.8002176f, -0.1411915f),
					new Vector2(-0.8824614f, -0.1688798f),
					new Vector2(-1.023639f, -0.5279824f),
					new Vector2(-0.8727873f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(0.8591599f, -0.1197921f),
					new Vector2(0.785637f, -0.1484765f),
					new Vector2(0.8781748f, -0.5279824f),
					new Vector2(1.023639f, -0.5225949f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 33,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.65f, 0.1f),
			imagePath = "Drones/Bases/droneBase_33",
			smallImagePath = "Drones/SmallBases/smallBase_33",
		};
		
		// Slot 34 has two four-point outlines with inner x near ±0.71–0.77 and outer x near ±0.87.
		// It is a non-default part that keeps the 3.17 footboard width.
		allDroneBases[34] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(-0.7704234f, -0.1454646f),
					new Vector2(-0.851237f, -0.1454646f),
					new Vector2(-0.8727873f, -0.5172073f),
					new Vector2(-0.71116f, -0.5279824f)
				},
				
				new Vector2[] {
					new Vector2(0.851237f, -0.1454646f),
					new Vector2(0.7704234f, -0.1508521f),
					new Vector2(0.71116f, -0.5279824f),
					new Vector2(0.8727873f, -0.5279824f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 34,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.17f, 0.1f),
			imagePath = "Drones/Bases/droneBase_34",
			smallImagePath = "Drones/SmallBases/smallBase_34",
		};
		
		// Slot 35 is the last slot and fills index 35, the final one the 36-element array allows.
		// A new base would need the array enlarged first. Its outlines have five points on each
		// side, and its footboard width is 3.37.
		allDroneBases[35] = new DronePart() {
			colliderPoints = new Vector2[][] { 
				new Vector2[] {
					new Vector2(-0.7919737f, -0.1454646f),
					new Vector2(-0.8350742f, -0.1454646f),
					new Vector2(-0.9158879f, -0.5279824f),
					new Vector2(-0.7596482f, -0.5225949f),
						new Vector2(-0.7488731f, -0.4525564f)
				},
				
				new Vector2[] {
					new Vector2(0.8458494f, -0.1454646f),
					new Vector2(0.7811985f, -0.1562397f),
					new Vector2(0.7704234f, -0.5279824f),
					new Vector2(0.9212755f, -0.5279824f),
					new Vector2(0.926663f, -0.4848818f)
				}
			},
			InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
			InGameLocalScale = new Vector2(1.8f, 1.8f),
			menuCoordinates = new Vector2(-0.9f, -13.2f),
			type = DronePartType.Base,
			isBought = false,
			partIndex = 35,
			price = new Price() {
				batteries = 200u
			},
			isDefaultPart = false,
			footboardColliderOffset = new Vector2(0.0f, -1.34f),
			footboardColliderSize = new Vector2(3.37f, 0.1f),
			imagePath = "Drones/Bases/droneBase_35",
			smallImagePath = "Drones/SmallBases/smallBase_35",
		};
	}

}
