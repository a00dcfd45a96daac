/*
 * Builds the fixed catalogue of drone bodies. InitDroneBodies replaces the shared static
 * allDroneBodies with a new 36-slot array and fills every slot with one DronePartBody object
 * initializer. Each record holds collider polygons, in-game and menu placement, a battery price,
 * ownership flags and three resource paths. Bodies with isUsingPropellers true also get propeller
 * positions, a propeller scale and a propeller color. The other bodies get jet engine positions,
 * rotations, a flame size and their own collider polygons instead. Anything that reads
 * allDroneBodies sees these entries only after this method has run.
 */
using UnityEngine;
public static partial class DroneData
{
    /// <summary>
    /// Fills the shared static allDroneBodies with the full body catalogue through straight-line
    /// assignments, with no loops or branches. Each call builds a new array. Anything stored in an
    /// earlier array, such as an isBought flag changed at run time, is no longer reachable through
    /// allDroneBodies after the call. Every entry follows the same rules: partIndex equals its
    /// slot, and the three paths end in that same number. type is always DronePartType.Body.
    /// InGameLocalCoordinates is always (0, -0.42) and InGameLocalScale is always (1.8, 1.8).
    /// menuCoordinates and propellerCoordinatesMenu both equal (-0.9, -13.2). Slots 0 to 15 are
    /// bought default parts; slots 16 to 35 are neither.
    /// </summary>
    private static void InitDroneBodies()
    {
        // The length of 36 must match the number of assignments below, which cover indices 0
        // through 35 with none skipped or repeated. If the length grows and no entry is added, the
        // new slot keeps the element type's default value. If it shrinks below the highest index
        // used, the assignment to that index throws IndexOutOfRangeException while the method
        // runs. The length is therefore also the count of bodies that code iterating this array
        // will see.
        DroneData.allDroneBodies = new DronePartBody[36];
        // Body 0 is a propeller body and is bought and default from the start. It costs 400
        // batteries, the lowest price in the table. colliderPoints holds two polygons, one per
        // side. The first has 15 points with x from about -2.112 to -1.174. The second has 17
        // points with x from about 1.180 to 2.117. Each polygon stays on one side of x = 0, and
        // the gap between roughly -1.17 and 1.17 has no collider points. The two propellers sit at
        // x = -2.014 and x = 2.025, both at y = 0.223, near the outer ends of the polygons.
        DroneData.allDroneBodies[0] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.912589f, 0.02693788f),
                    new Vector2(-1.93414f, 0.1939527f),
                    new Vector2(-1.944915f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.106542f, 0.1616273f),
                    new Vector2(-2.11193f, -0.1077515f),
                    new Vector2(-2.074217f, -0.1508521f),
                    new Vector2(-1.993403f, -0.1616273f),
                    new Vector2(-1.874876f, -0.1077515f),
                    new Vector2(-1.530071f, -0.08620121f),
                    new Vector2(-1.212205f, -0.1616273f),
                    new Vector2(-1.179879f, -0.1616273f),
                    new Vector2(-1.174492f, -0.1562397f),
                    new Vector2(-1.174492f, 0.005387576f)
                },
                new Vector2[]
                {
                    new Vector2(2.036504f, -0.1670149f),
                    new Vector2(2.090379f, -0.1562397f),
                    new Vector2(2.117317f, -0.1077515f),
                    new Vector2(2.11193f, 0.1346894f),
                    new Vector2(2.117317f, 0.1616273f),
                    new Vector2(2.117317f, 0.1993403f),
                    new Vector2(1.923365f, 0.1993403f),
                    new Vector2(1.944915f, 0.1185267f),
                    new Vector2(1.928752f, 0.02693788f),
                    new Vector2(1.196042f, 0f),
                    new Vector2(1.179879f, -0.005387576f),
                    new Vector2(1.179879f, -0.1670149f),
                    new Vector2(1.24453f, -0.1670149f),
                    new Vector2(1.519296f, -0.1023639f),
                    new Vector2(1.761737f, -0.09158879f),
                    new Vector2(1.896427f, -0.1185267f),
                    new Vector2(1.988016f, -0.1670149f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 0,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.014f, 0.223f),
                new Vector2(2.025f, 0.223f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.3668f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_0",
            propellerImageMenu = "Drones/Propellers/propellers_0",
            smallImagePath = "Drones/SmallBodies/smallBody_0"
        };
        // Body 1 reuses body 0's placement, price of 400 and flags, but lists its right-side
        // polygon first. That polygon has 14 points with x from 1.174 to 2.123, and the left-side
        // polygon has 12. The order of polygons inside colliderPoints is not the same from entry
        // to entry, so code must not assume that index 0 is the left side. Its lowest collider y
        // is -0.2317, lower than body 0's -0.167. Its two propellers sit at y = 0.253, and the
        // propeller scale's y component is 0.8298839, against 0.3668 on body 0.
        DroneData.allDroneBodies[1] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.11193f, 0.1993403f),
                    new Vector2(1.95569f, 0.1993403f),
                    new Vector2(1.939527f, 0.1939527f),
                    new Vector2(1.93414f, -0.04310061f),
                    new Vector2(1.179879f, 0.01616273f),
                    new Vector2(1.174492f, 0f),
                    new Vector2(1.174492f, -0.1616273f),
                    new Vector2(1.260693f, -0.1724024f),
                    new Vector2(1.282243f, -0.1670149f),
                    new Vector2(1.686311f, -0.1724024f),
                    new Vector2(1.988016f, -0.2316658f),
                    new Vector2(2.079604f, -0.2316658f),
                    new Vector2(2.117317f, -0.1939527f),
                    new Vector2(2.122705f, 0.1939527f)
                },
                new Vector2[]
                {
                    new Vector2(-1.196042f, 0.01077515f),
                    new Vector2(-1.923365f, -0.04310061f),
                    new Vector2(-1.928752f, 0.1939527f),
                    new Vector2(-1.944915f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.106542f, 0.1616273f),
                    new Vector2(-2.106542f, -0.1939527f),
                    new Vector2(-2.068829f, -0.2316658f),
                    new Vector2(-1.993403f, -0.2316658f),
                    new Vector2(-1.174492f, -0.1724024f),
                    new Vector2(-1.174492f, 0f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 1,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.026001f, 0.253f),
                new Vector2(2.029f, 0.253f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.8298839f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_1",
            propellerImageMenu = "Drones/Propellers/propellers_1",
            smallImagePath = "Drones/SmallBodies/smallBody_1"
        };
        // Body 2 has two propellers at (-2.033, 0.263) and (2.022, 0.263), and a different color
        // from bodies 0 and 1. The right polygon, listed first, has 19 points and reaches down to
        // y = -0.2748. The left polygon has 18 points and reaches y = -0.2748 as well. The two
        // sides are close to mirror images but are not exact copies. For example, the right side
        // has (1.966465, -0.005387576), while the nearest left point is (-1.966465, 0.06465091).
        // Any change made to one side therefore has to be repeated on the other side by hand.
        DroneData.allDroneBodies[2] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.11193f, 0.1939527f),
                    new Vector2(2.101155f, 0.1993403f),
                    new Vector2(1.944915f, 0.1993403f),
                    new Vector2(1.93414f, 0.1885651f),
                    new Vector2(1.966465f, -0.005387576f),
                    new Vector2(1.923365f, -0.08620121f),
                    new Vector2(1.293018f, 0.03232545f),
                    new Vector2(1.196042f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1454646f),
                    new Vector2(1.190654f, -0.1562397f),
                    new Vector2(1.206817f, -0.1562397f),
                    new Vector2(1.346894f, -0.09158879f),
                    new Vector2(1.750962f, -0.1293018f),
                    new Vector2(1.891039f, -0.2047279f),
                    new Vector2(1.950302f, -0.2693788f),
                    new Vector2(2.058054f, -0.2747664f),
                    new Vector2(2.101155f, -0.2370533f),
                    new Vector2(2.11193f, -0.1670149f)
                },
                new Vector2[]
                {
                    new Vector2(-1.472874f, -0.07503581f),
                    new Vector2(-1.185267f, -0.1616273f),
                    new Vector2(-1.179879f, -0.1454646f),
                    new Vector2(-1.179879f, -0.005387576f),
                    new Vector2(-1.212205f, 0.01616273f),
                    new Vector2(-1.659373f, 0.005387576f),
                    new Vector2(-1.923365f, -0.08620121f),
                    new Vector2(-1.961078f, -0.02693788f),
                    new Vector2(-1.966465f, 0.06465091f),
                    new Vector2(-1.923365f, 0.1724024f),
                    new Vector2(-1.939527f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.079604f, -0.07003848f),
                    new Vector2(-2.11193f, -0.2316658f),
                    new Vector2(-2.063442f, -0.2747664f),
                    new Vector2(-1.95569f, -0.2639912f),
                    new Vector2(-1.750962f, -0.1293018f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 2,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.033f, 0.263f),
                new Vector2(2.022f, 0.263f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.6846544f, 0.2030911f),
            propellersColor = new Color(0.6509804f, 0.7686275f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_2",
            propellerImageMenu = "Drones/Propellers/propellers_2",
            smallImagePath = "Drones/SmallBodies/smallBody_2"
        };
        // Body 3 has the deepest colliders among the first ten entries, down to y = -0.3825179 on
        // both sides. Its top edge is low, at about y = 0.0269. This matches propellers placed at
        // y = 0.108 on the left and 0.1079998 on the right, far below the 0.22 to 0.26 used by
        // bodies 0 to 2. The first propeller scale component is 0.207648 here, where bodies 0 to 2
        // use 0.237312. The left polygon has 19 points and the right polygon has 16.
        DroneData.allDroneBodies[3] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.519296f, -0.215503f),
                    new Vector2(-1.190654f, -0.1670149f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.005387576f),
                    new Vector2(-1.228367f, 0.005387576f),
                    new Vector2(-1.341506f, -0.0215503f),
                    new Vector2(-1.724024f, -0.2101155f),
                    new Vector2(-1.831776f, -0.2262782f),
                    new Vector2(-1.907202f, -0.1831776f),
                    new Vector2(-1.923365f, -0.07003848f),
                    new Vector2(-1.917977f, 0.0215503f),
                    new Vector2(-1.93414f, 0.02693788f),
                    new Vector2(-2.084992f, 0.02693788f),
                    new Vector2(-2.101155f, 0.01616273f),
                    new Vector2(-2.106542f, -0.1885651f),
                    new Vector2(-2.074217f, -0.2963167f),
                    new Vector2(-2.009566f, -0.35558f),
                    new Vector2(-1.944915f, -0.3825179f),
                    new Vector2(-1.853326f, -0.3825179f)
                },
                new Vector2[]
                {
                    new Vector2(2.106542f, 0.02693788f),
                    new Vector2(1.917977f, 0.02693788f),
                    new Vector2(1.907202f, -0.1831776f),
                    new Vector2(1.718637f, -0.215503f),
                    new Vector2(1.460033f, -0.07003848f),
                    new Vector2(1.249918f, 0f),
                    new Vector2(1.185267f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1508521f),
                    new Vector2(1.190654f, -0.1616273f),
                    new Vector2(1.470808f, -0.1993403f),
                    new Vector2(1.853326f, -0.3825179f),
                    new Vector2(1.950302f, -0.3825179f),
                    new Vector2(1.993403f, -0.3663552f),
                    new Vector2(2.084992f, -0.2909291f),
                    new Vector2(2.106542f, -0.1993403f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 3,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.015f, 0.108f),
                new Vector2(2.013f, 0.1079998f)
            },
            propellerLocaScaleInGame = new Vector3(0.207648f, 0.8301435f, 0.2030911f),
            propellersColor = new Color(0.09803922f, 0.5960785f, 0.8588236f, 1f),
            imagePath = "Drones/Bodies/droneBody_3",
            propellerImageMenu = "Drones/Propellers/propellers_3",
            smallImagePath = "Drones/SmallBodies/smallBody_3"
        };
        // Body 4 is the first body with four propellers: two on each side, at y = 0.38 and y =
        // 0.262 near x = -2.024, and at y = 0.262 and y = 0.38 near x = 2.036. The list goes
        // around the body in a loop rather than listing all left positions and then all right
        // positions. The left collider has 13 points and the right collider has 14. Their outer
        // edge reaches x = -2.15503 and x = 2.171193, slightly wider than bodies 0 to 3.
        DroneData.allDroneBodies[4] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.163716f, -0.1454646f),
                    new Vector2(-1.163716f, 0f),
                    new Vector2(-1.174492f, 0.01077515f),
                    new Vector2(-1.912589f, 0.17779f),
                    new Vector2(-1.939527f, 0.2047279f),
                    new Vector2(-2.101155f, 0.2047279f),
                    new Vector2(-2.11193f, 0.1939527f),
                    new Vector2(-2.15503f, 0.08620121f),
                    new Vector2(-2.15503f, -0.1831776f),
                    new Vector2(-2.106542f, -0.2316658f),
                    new Vector2(-1.97724f, -0.2316658f),
                    new Vector2(-1.907202f, -0.1670149f),
                    new Vector2(-1.185267f, -0.1616273f)
                },
                new Vector2[]
                {
                    new Vector2(2.165806f, 0.07542606f),
                    new Vector2(2.122705f, 0.1939527f),
                    new Vector2(2.11193f, 0.2047279f),
                    new Vector2(1.95569f, 0.2047279f),
                    new Vector2(1.917977f, 0.17779f),
                    new Vector2(1.179879f, 0.01077515f),
                    new Vector2(1.174492f, 0.01077515f),
                    new Vector2(1.174492f, -0.1616273f),
                    new Vector2(1.928752f, -0.1616273f),
                    new Vector2(1.928752f, -0.17779f),
                    new Vector2(1.998791f, -0.2316658f),
                    new Vector2(2.122705f, -0.2316658f),
                    new Vector2(2.160418f, -0.1993403f),
                    new Vector2(2.171193f, -0.1670149f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 4,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.024f, 0.38f),
                new Vector2(-2.023998f, 0.262f),
                new Vector2(2.036f, 0.2620001f),
                new Vector2(2.036f, 0.3800001f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.9019608f, 0.3764706f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_4",
            propellerImageMenu = "Drones/Propellers/propellers_4",
            smallImagePath = "Drones/SmallBodies/smallBody_4"
        };
        // Body 5 keeps four propellers, but lists them starting from the right side. The pairs are
        // at y = 0.427 and y = 0.309 at x = 2.035999 and x = -2.023998. The propeller scale
        // (0.237312, 0.5410297, 0.2030911) is the same as body 4's, and bodies 6 to 8 repeat it as
        // well. The right collider, listed first, has 17 points and peaks at y = 0.2424409. The
        // left collider has 15 points and reaches the same height.
        DroneData.allDroneBodies[5] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.11193f, 0.2424409f),
                    new Vector2(1.961078f, 0.2424409f),
                    new Vector2(1.950302f, 0.2316658f),
                    new Vector2(1.944915f, 0.1831776f),
                    new Vector2(1.713249f, 0.03771303f),
                    new Vector2(1.492358f, -0.0215503f),
                    new Vector2(1.190654f, 0f),
                    new Vector2(1.185267f, -0.01616273f),
                    new Vector2(1.185267f, -0.1670149f),
                    new Vector2(1.26608f, -0.2047279f),
                    new Vector2(1.605498f, -0.2101155f),
                    new Vector2(1.891039f, -0.1724024f),
                    new Vector2(1.988016f, -0.2262782f),
                    new Vector2(2.079604f, -0.2262782f),
                    new Vector2(2.090379f, -0.2208906f),
                    new Vector2(2.117317f, -0.1616273f),
                    new Vector2(2.122705f, 0.2370533f)
                },
                new Vector2[]
                {
                    new Vector2(-1.24453f, -0.1939527f),
                    new Vector2(-1.163716f, -0.1670149f),
                    new Vector2(-1.163716f, 0.01077515f),
                    new Vector2(-1.271468f, -0.01616273f),
                    new Vector2(-1.271468f, -0.02693788f),
                    new Vector2(-1.470808f, -0.0215503f),
                    new Vector2(-1.691699f, 0.03771303f),
                    new Vector2(-1.928752f, 0.1885651f),
                    new Vector2(-1.917977f, 0.2424409f),
                    new Vector2(-2.101155f, 0.2424409f),
                    new Vector2(-2.095767f, -0.17779f),
                    new Vector2(-2.068829f, -0.2208906f),
                    new Vector2(-1.971853f, -0.2262782f),
                    new Vector2(-1.95569f, -0.215503f),
                    new Vector2(-1.907202f, -0.1616273f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 5,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, 0.427f),
                new Vector2(2.035999f, 0.309f),
                new Vector2(-2.023998f, 0.309f),
                new Vector2(-2.023998f, 0.427f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.5921569f, 0.909804f, 0.003921569f, 1f),
            imagePath = "Drones/Bodies/droneBody_5",
            propellerImageMenu = "Drones/Propellers/propellers_5",
            smallImagePath = "Drones/SmallBodies/smallBody_5"
        };
        // Body 6 follows the four-propeller layout of bodies 4 and 5, at y = 0.384 and y = 0.266,
        // and starts with the left pair. Its left collider has 15 points and its right collider
        // has 18. The outer edges reach x = -2.15503 and x = 2.171193, and both sides go down to y
        // = -0.2370533. The propeller x positions -2.023998 and 2.035999 are the same values
        // bodies 5, 7, 8 and 9 use, so these bodies share the same horizontal mounting points.
        DroneData.allDroneBodies[6] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.492358f, -0.1131391f),
                    new Vector2(-1.196042f, -0.1670149f),
                    new Vector2(-1.163716f, -0.1508521f),
                    new Vector2(-1.163716f, 0f),
                    new Vector2(-1.169104f, 0.01616273f),
                    new Vector2(-1.583947f, 0.01077515f),
                    new Vector2(-1.79945f, 0.05926333f),
                    new Vector2(-1.896427f, 0.1023639f),
                    new Vector2(-1.917977f, 0.2047279f),
                    new Vector2(-2.106542f, 0.2047279f),
                    new Vector2(-2.15503f, 0.08620121f),
                    new Vector2(-2.15503f, -0.1831776f),
                    new Vector2(-2.106542f, -0.2370533f),
                    new Vector2(-1.939527f, -0.2370533f),
                    new Vector2(-1.874876f, -0.1670149f)
                },
                new Vector2[]
                {
                    new Vector2(2.171193f, 0.07542606f),
                    new Vector2(2.13348f, 0.1885651f),
                    new Vector2(2.122705f, 0.2047279f),
                    new Vector2(1.95569f, 0.2047279f),
                    new Vector2(1.944915f, 0.1939527f),
                    new Vector2(1.901814f, 0.1023639f),
                    new Vector2(1.557009f, 0.005387576f),
                    new Vector2(1.190654f, 0.01077515f),
                    new Vector2(1.179879f, 0f),
                    new Vector2(1.179879f, -0.1454646f),
                    new Vector2(1.190654f, -0.1562397f),
                    new Vector2(1.212205f, -0.1616273f),
                    new Vector2(1.643211f, -0.1131391f),
                    new Vector2(1.891039f, -0.1670149f),
                    new Vector2(1.950302f, -0.2370533f),
                    new Vector2(2.122705f, -0.2316658f),
                    new Vector2(2.160418f, -0.1993403f),
                    new Vector2(2.171193f, -0.1670149f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 6,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, 0.384f),
                new Vector2(-2.023998f, 0.266f),
                new Vector2(2.035999f, 0.266f),
                new Vector2(2.035999f, 0.384f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.1137255f, 0.8352942f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_6",
            propellerImageMenu = "Drones/Propellers/propellers_6",
            smallImagePath = "Drones/SmallBodies/smallBody_6"
        };
        // Body 7 lists its propellers right pair first, at y = 0.37 and y = 0.25, and this is the
        // last four-propeller body in the default range. The left polygon has 19 points and
        // includes three closely spaced points near x = -1.169. The right polygon has 15 points
        // and runs from x = 1.174 to 2.155. Its color is also used by body 8.
        DroneData.allDroneBodies[7] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.734799f, 0.02693788f),
                    new Vector2(-1.62166f, 0.02693788f),
                    new Vector2(-1.379219f, -0.04310061f),
                    new Vector2(-1.196042f, -0.1562397f),
                    new Vector2(-1.169104f, -0.1454646f),
                    new Vector2(-1.174492f, -0.01077515f),
                    new Vector2(-1.169104f, -0.005387576f),
                    new Vector2(-1.169104f, 0.005387576f),
                    new Vector2(-1.196042f, 0.02693788f),
                    new Vector2(-1.497746f, 0.1508521f),
                    new Vector2(-1.804838f, 0.2047279f),
                    new Vector2(-2.090379f, 0.2047279f),
                    new Vector2(-2.11193f, 0.1939527f),
                    new Vector2(-2.149643f, 0.08620121f),
                    new Vector2(-2.149643f, -0.17779f),
                    new Vector2(-2.11193f, -0.2262782f),
                    new Vector2(-1.97724f, -0.2316658f),
                    new Vector2(-1.907202f, -0.1724024f),
                    new Vector2(-1.912589f, -0.04310061f)
                },
                new Vector2[]
                {
                    new Vector2(2.101155f, 0.2047279f),
                    new Vector2(1.60011f, 0.17779f),
                    new Vector2(1.174492f, 0.01077515f),
                    new Vector2(1.174492f, -0.140077f),
                    new Vector2(1.179879f, -0.1562397f),
                    new Vector2(1.416932f, -0.02693788f),
                    new Vector2(1.62166f, 0.02693788f),
                    new Vector2(1.891039f, -0.0215503f),
                    new Vector2(1.917977f, -0.03771303f),
                    new Vector2(1.917977f, -0.1724024f),
                    new Vector2(1.950302f, -0.2101155f),
                    new Vector2(1.993403f, -0.2316658f),
                    new Vector2(2.106542f, -0.2316658f),
                    new Vector2(2.15503f, -0.1831776f),
                    new Vector2(2.15503f, 0.04848818f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 7,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, 0.37f),
                new Vector2(2.035999f, 0.25f),
                new Vector2(-2.023998f, 0.25f),
                new Vector2(-2.023998f, 0.37f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.8627452f, 0.2196079f, 0.05882353f, 1f),
            imagePath = "Drones/Bodies/droneBody_7",
            propellerImageMenu = "Drones/Propellers/propellers_7",
            smallImagePath = "Drones/SmallBodies/smallBody_7"
        };
        // Body 8 is the first body with six propellers. Besides the pairs at y = 0.45 and y = 0.33
        // on each side, there are two more at y = -0.206, below the origin of the body's own
        // coordinates. The left collider has 16 points and the right collider has 17. Each outer
        // end forms a nearly rectangular block, for example x from -2.13348 to -1.917977 and y
        // from -0.1023639 to 0.2747664 on the left. The lower propellers at y = -0.206 sit just
        // below these blocks.
        DroneData.allDroneBodies[8] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.901814f, 0.215503f),
                    new Vector2(-1.917977f, 0.2639912f),
                    new Vector2(-1.928752f, 0.2747664f),
                    new Vector2(-2.122705f, 0.2747664f),
                    new Vector2(-2.13348f, 0.2639912f),
                    new Vector2(-2.13348f, -0.09158879f),
                    new Vector2(-2.122705f, -0.1023639f),
                    new Vector2(-1.928752f, -0.1023639f),
                    new Vector2(-1.917977f, -0.09158879f),
                    new Vector2(-1.917977f, 0.03232545f),
                    new Vector2(-1.901814f, 0.04848818f),
                    new Vector2(-1.206817f, -0.1616273f),
                    new Vector2(-1.196042f, -0.1616273f),
                    new Vector2(-1.185267f, -0.1508521f),
                    new Vector2(-1.185267f, -0.01077515f),
                    new Vector2(-1.196042f, 0f)
                },
                new Vector2[]
                {
                    new Vector2(1.912589f, 0.04848818f),
                    new Vector2(1.928752f, 0.03232545f),
                    new Vector2(1.928752f, -0.09158879f),
                    new Vector2(1.939527f, -0.1023639f),
                    new Vector2(2.13348f, -0.1023639f),
                    new Vector2(2.144255f, -0.09158879f),
                    new Vector2(2.144255f, 0.2639912f),
                    new Vector2(2.13348f, 0.2747664f),
                    new Vector2(1.939527f, 0.2747664f),
                    new Vector2(1.928752f, 0.2639912f),
                    new Vector2(1.912589f, 0.215503f),
                    new Vector2(1.901814f, 0.215503f),
                    new Vector2(1.201429f, 0f),
                    new Vector2(1.196042f, -0.01077515f),
                    new Vector2(1.196042f, -0.1508521f),
                    new Vector2(1.201429f, -0.1616273f),
                    new Vector2(1.239142f, -0.1616273f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 8,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, 0.45f),
                new Vector2(-2.023998f, 0.33f),
                new Vector2(2.035999f, 0.33f),
                new Vector2(2.035999f, 0.45f),
                new Vector2(2.035999f, -0.206f),
                new Vector2(-2.023998f, -0.206f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.8627452f, 0.2196079f, 0.05882353f, 1f),
            imagePath = "Drones/Bodies/droneBody_8",
            propellerImageMenu = "Drones/Propellers/propellers_8",
            smallImagePath = "Drones/SmallBodies/smallBody_8"
        };
        // Body 9 also has six propellers, at y = -0.287, -0.151 and 0.369 on both sides. Their
        // order alternates sides instead of grouping them, so consumers must not pair entries by
        // position in the list. The first propeller scale component is 0.2106144, smaller than the
        // 0.237312 on body 8. The left collider has 19 points and the right collider has 16, and
        // both top out at y = 0.2693788. This is the last body priced at 400 in the default range.
        DroneData.allDroneBodies[9] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.724024f, 0.1131391f),
                    new Vector2(-1.891039f, 0.1993403f),
                    new Vector2(-1.939527f, 0.2693788f),
                    new Vector2(-2.095767f, 0.2693788f),
                    new Vector2(-2.117317f, 0.2586036f),
                    new Vector2(-2.13348f, 0.1993403f),
                    new Vector2(-2.13348f, -0.03771303f),
                    new Vector2(-2.117317f, -0.08620121f),
                    new Vector2(-2.095767f, -0.1077515f),
                    new Vector2(-1.95569f, -0.1077515f),
                    new Vector2(-1.939527f, -0.09697636f),
                    new Vector2(-1.917977f, -0.05926333f),
                    new Vector2(-1.917977f, 0.03232545f),
                    new Vector2(-1.24453f, -0.1454646f),
                    new Vector2(-1.217592f, -0.1670149f),
                    new Vector2(-1.196042f, -0.1670149f),
                    new Vector2(-1.185267f, -0.1616273f),
                    new Vector2(-1.185267f, -0.01616273f),
                    new Vector2(-1.217592f, 0.005387576f)
                },
                new Vector2[]
                {
                    new Vector2(1.815613f, -0.005387576f),
                    new Vector2(1.907202f, 0.03771303f),
                    new Vector2(1.93414f, -0.07542606f),
                    new Vector2(1.95569f, -0.1077515f),
                    new Vector2(2.101155f, -0.1077515f),
                    new Vector2(2.11193f, -0.1023639f),
                    new Vector2(2.13348f, -0.05926333f),
                    new Vector2(2.138868f, 0.1831776f),
                    new Vector2(2.106542f, 0.2693788f),
                    new Vector2(1.950302f, 0.2693788f),
                    new Vector2(1.761737f, 0.1293018f),
                    new Vector2(1.680924f, 0.09697636f),
                    new Vector2(1.190654f, -0.005387576f),
                    new Vector2(1.190654f, -0.1670149f),
                    new Vector2(1.212205f, -0.1670149f),
                    new Vector2(1.309181f, -0.1131391f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 9,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, -0.287f),
                new Vector2(2.035999f, -0.287f),
                new Vector2(2.035999f, 0.369f),
                new Vector2(2.035999f, -0.151f),
                new Vector2(-2.023998f, -0.151f),
                new Vector2(-2.023998f, 0.369f)
            },
            propellerLocaScaleInGame = new Vector3(0.2106144f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.03921569f, 0.6862745f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_9",
            propellerImageMenu = "Drones/Propellers/propellers_9",
            smallImagePath = "Drones/SmallBodies/smallBody_9"
        };
        // Body 10 is the first default body priced at 600 batteries. Its six propellers sit at y =
        // -0.264, -0.149 and 0.344. The right-side x is 2.016 rather than the 2.036 used by bodies
        // 5 to 9, and the right y values carry float noise such as -0.1490002. The inner edge of
        // its colliders reaches x = -1.136778 and 1.142166, closer to the centre than the roughly
        // 1.17 of earlier bodies. The left polygon has 16 points and the right polygon has 15.
        DroneData.allDroneBodies[10] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.44387f, 0.05926333f),
                    new Vector2(-1.804838f, 0.08620121f),
                    new Vector2(-1.874876f, 0.1185267f),
                    new Vector2(-1.923365f, 0.2693788f),
                    new Vector2(-2.106542f, 0.2693788f),
                    new Vector2(-2.128093f, 0.2047279f),
                    new Vector2(-2.128093f, -0.03232545f),
                    new Vector2(-2.095767f, -0.1185267f),
                    new Vector2(-1.923365f, -0.1077515f),
                    new Vector2(-1.912589f, -0.04310061f),
                    new Vector2(-1.653986f, -0.04848818f),
                    new Vector2(-1.449258f, -0.09158879f),
                    new Vector2(-1.341506f, -0.1670149f),
                    new Vector2(-1.136778f, -0.1724024f),
                    new Vector2(-1.136778f, -0.0215503f),
                    new Vector2(-1.260693f, -0.005387576f)
                },
                new Vector2[]
                {
                    new Vector2(1.950302f, -0.1185267f),
                    new Vector2(2.122705f, -0.1077515f),
                    new Vector2(2.13348f, -0.04848818f),
                    new Vector2(2.13348f, 0.1993403f),
                    new Vector2(2.106542f, 0.2693788f),
                    new Vector2(1.923365f, 0.2693788f),
                    new Vector2(1.901814f, 0.1670149f),
                    new Vector2(1.858714f, 0.08620121f),
                    new Vector2(1.815613f, 0.09158879f),
                    new Vector2(1.481583f, 0.07003848f),
                    new Vector2(1.147554f, -0.03232545f),
                    new Vector2(1.142166f, -0.1724024f),
                    new Vector2(1.352282f, -0.1670149f),
                    new Vector2(1.460033f, -0.09158879f),
                    new Vector2(1.917977f, -0.04310061f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 10,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.023998f, -0.149f),
                new Vector2(-2.023998f, 0.344f),
                new Vector2(-2.023998f, -0.264f),
                new Vector2(2.016f, -0.2639999f),
                new Vector2(2.016f, 0.3439999f),
                new Vector2(2.016f, -0.1490002f)
            },
            propellerLocaScaleInGame = new Vector3(0.2027164f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.7764707f, 0f, 0.6156863f, 1f),
            imagePath = "Drones/Bodies/droneBody_10",
            propellerImageMenu = "Drones/Propellers/propellers_10",
            smallImagePath = "Drones/SmallBodies/smallBody_10"
        };
        // Body 11 costs 600 like body 10 and has six propellers: a lower pair at y = -0.21 and
        // upper pairs at y = 0.364 and y = 0.244. Its left collider has 20 points, the most among
        // the first twelve entries. The right collider has 18 points, and both top out at y =
        // 0.1885651. Its propeller color (0.7941176, 0.4333015, 0.0467128, 1) is unique to this
        // entry.
        DroneData.allDroneBodies[11] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.233755f, -0.1562397f),
                    new Vector2(-1.212205f, -0.1724024f),
                    new Vector2(-1.174492f, -0.1724024f),
                    new Vector2(-1.169104f, -0.1670149f),
                    new Vector2(-1.169104f, -0.01616273f),
                    new Vector2(-1.179879f, -0.005387576f),
                    new Vector2(-1.573172f, 0.07003848f),
                    new Vector2(-1.93414f, 0.1346894f),
                    new Vector2(-1.928752f, 0.17779f),
                    new Vector2(-1.939527f, 0.1885651f),
                    new Vector2(-2.101155f, 0.1885651f),
                    new Vector2(-2.11193f, 0.17779f),
                    new Vector2(-2.11193f, 0.1670149f),
                    new Vector2(-2.101155f, 0.1454646f),
                    new Vector2(-2.106542f, -0.1670149f),
                    new Vector2(-2.090379f, -0.1724024f),
                    new Vector2(-1.944915f, -0.1724024f),
                    new Vector2(-1.93414f, -0.1616273f),
                    new Vector2(-1.93414f, -0.07542606f),
                    new Vector2(-1.837163f, -0.03771303f)
                },
                new Vector2[]
                {
                    new Vector2(1.944915f, -0.07542606f),
                    new Vector2(1.944915f, -0.1616273f),
                    new Vector2(1.95569f, -0.1724024f),
                    new Vector2(2.101155f, -0.1724024f),
                    new Vector2(2.11193f, -0.1616273f),
                    new Vector2(2.117317f, -0.04310061f),
                    new Vector2(2.11193f, -0.03771303f),
                    new Vector2(2.122705f, 0.17779f),
                    new Vector2(2.11193f, 0.1885651f),
                    new Vector2(1.950302f, 0.1885651f),
                    new Vector2(1.939527f, 0.17779f),
                    new Vector2(1.944915f, 0.1346894f),
                    new Vector2(1.190654f, -0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1724024f),
                    new Vector2(1.228367f, -0.1724024f),
                    new Vector2(1.745575f, -0.03771303f),
                    new Vector2(1.842551f, -0.03771303f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 11,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.035999f, -0.21f),
                new Vector2(-2.023998f, -0.21f),
                new Vector2(2.035999f, 0.364f),
                new Vector2(2.035999f, 0.244f),
                new Vector2(-2.023998f, 0.364f),
                new Vector2(-2.023998f, 0.244f)
            },
            propellerLocaScaleInGame = new Vector3(0.237312f, 0.5410297f, 0.2030911f),
            propellersColor = new Color(0.7941176f, 0.4333015f, 0.0467128f, 1f),
            imagePath = "Drones/Bodies/droneBody_11",
            propellerImageMenu = "Drones/Propellers/propellers_11",
            smallImagePath = "Drones/SmallBodies/smallBody_11"
        };
        // Body 12 is the first jet body, with isUsingPropellers false. Instead of the propeller
        // fields it sets jetEgnineCoordinatesInGame, jetEngineRotationInGame, jetFlameSize and
        // jetEnginesColliderPoints. Each of the two jet arrays has one element per engine, so the
        // position, rotation and collider polygon at the same index describe one engine. The body
        // colliders shrink to two 4-point quads near x = ±1.1. Each engine collider is a 4-point
        // quad from about x = 1.13 to 1.9. It still sets propellerImageMenu and
        // propellerCoordinatesMenu like every other entry.
        DroneData.allDroneBodies[12] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.041233f, -0.0181694f),
                    new Vector2(-1.057053f, 0.115797f),
                    new Vector2(-1.162312f, 0.1017208f),
                    new Vector2(-1.145626f, -0.03440285f)
                },
                new Vector2[]
                {
                    new Vector2(1.183865f, -0.06006813f),
                    new Vector2(1.190617f, 0.07577324f),
                    new Vector2(1.081146f, 0.08754158f),
                    new Vector2(1.07423f, -0.0477314f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 12,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.377f, -0.4799995f),
                new Vector2(1.39f, -0.4799995f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(78.7393f, 90f, -90f),
                new Vector3(87.9501f, 90.0001f, -89.9999f)
            },
            jetFlameSize = 1f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.859791f, 0.2915096f),
                    new Vector2(-1.203938f, 0.3975792f),
                    new Vector2(-1.13031f, -0.3248825f),
                    new Vector2(-1.697754f, -0.4311562f)
                },
                new Vector2[]
                {
                    new Vector2(1.22805f, 0.4036865f),
                    new Vector2(1.89571f, 0.2972107f),
                    new Vector2(1.721371f, -0.4193478f),
                    new Vector2(1.177544f, -0.3366909f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_12",
            propellerImageMenu = "Drones/Propellers/propellers_12",
            smallImagePath = "Drones/SmallBodies/smallBody_12"
        };
        // Body 13 is a jet body priced at 1000 batteries, the highest tier. Its engines are placed
        // right first, at (1.54, -0.43), then left, at (-1.53, -0.43). Its rotations (90, 90.0001,
        // 0) and (90, 90, 0) differ only by float noise. Each jet collider has 8 points and spans
        // y from about -0.396 to 0.315. The body colliders have 4 points on the right and 6 points
        // on the left.
        DroneData.allDroneBodies[13] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.314569f, 0.0215503f),
                    new Vector2(1.174492f, 0.005387576f),
                    new Vector2(1.174492f, -0.17779f),
                    new Vector2(1.320942f, -0.1885643f)
                },
                new Vector2[]
                {
                    new Vector2(-1.179878f, -0.1584644f),
                    new Vector2(-1.169104f, -0.005387576f),
                    new Vector2(-1.174492f, 0.005387576f),
                    new Vector2(-1.293018f, 0.0215503f),
                    new Vector2(-1.309181f, 0.01616273f),
                    new Vector2(-1.298406f, -0.1670149f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 13,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.54f, -0.4300003f),
                new Vector2(-1.53f, -0.4300003f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, 90.0001f, 0f),
                new Vector3(90f, 90f, 0f)
            },
            jetFlameSize = 1f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.764469f, -0.1994953f),
                    new Vector2(-1.794849f, 0.2915096f),
                    new Vector2(-1.310211f, 0.3149204f),
                    new Vector2(-1.324448f, -0.1934662f),
                    new Vector2(-1.400074f, -0.1978188f),
                    new Vector2(-1.431419f, -0.3721161f),
                    new Vector2(-1.636883f, -0.381094f),
                    new Vector2(-1.674137f, -0.2304173f)
                },
                new Vector2[]
                {
                    new Vector2(1.386395f, -0.222641f),
                    new Vector2(1.323532f, -0.198904f),
                    new Vector2(1.322514f, 0.3092194f),
                    new Vector2(1.777626f, 0.2972107f),
                    new Vector2(1.779163f, -0.1586628f),
                    new Vector2(1.687904f, -0.239378f),
                    new Vector2(1.662331f, -0.395731f),
                    new Vector2(1.38419f, -0.3780193f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_13",
            propellerImageMenu = "Drones/Propellers/propellers_13",
            smallImagePath = "Drones/SmallBodies/smallBody_13"
        };
        // Body 14 has two jet engines at y = -0.2399998, higher than the -0.43 of body 13. They
        // are rotated by different amounts, with first components 69.3269 and 65.4648 and second
        // components of -90 and 90.0001. The jet colliders have 5 points on the left and 4 on the
        // right. They reach up to y = 0.4893 and y = 0.5052, above the tops of the body colliders,
        // which end at about -0.011 and -0.016. Both body colliders have 6 points.
        DroneData.allDroneBodies[14] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.309181f, -0.1239142f),
                    new Vector2(-1.196042f, -0.1670149f),
                    new Vector2(-1.185267f, -0.1508521f),
                    new Vector2(-1.179879f, -0.02693788f),
                    new Vector2(-1.185267f, -0.01077515f),
                    new Vector2(-1.239142f, -0.01077515f)
                },
                new Vector2[]
                {
                    new Vector2(1.256935f, -0.01616287f),
                    new Vector2(1.190654f, -0.01616273f),
                    new Vector2(1.179879f, -0.02693788f),
                    new Vector2(1.179879f, -0.1508521f),
                    new Vector2(1.190654f, -0.1724024f),
                    new Vector2(1.282243f, -0.140077f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 14,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.584f, -0.2399998f),
                new Vector2(1.567f, -0.2399998f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(69.3269f, -90f, -180f),
                new Vector3(65.4648f, 90.0001f, 0f)
            },
            jetFlameSize = 1f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.734032f, -0.1132584f),
                    new Vector2(-1.652248f, 0.3371315f),
                    new Vector2(-1.525993f, 0.4893475f),
                    new Vector2(-1.137737f, 0.3605747f),
                    new Vector2(-1.344734f, -0.244194f)
                },
                new Vector2[]
                {
                    new Vector2(1.343822f, -0.2344131f),
                    new Vector2(1.129749f, 0.3802376f),
                    new Vector2(1.554424f, 0.5051937f),
                    new Vector2(1.784233f, -0.08764458f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_14",
            propellerImageMenu = "Drones/Propellers/propellers_14",
            smallImagePath = "Drones/SmallBodies/smallBody_14"
        };
        // Body 15 is the last default jet body and the first to use a jetFlameSize of 0.7; bodies
        // 12 to 14 use 1. Its engines are placed right first, at (1.504002, -0.3500004), then
        // left, at (-1.508, -0.3500004). Both jet collider polygons have 5 points, and both body
        // colliders are 4-point quads. This is the last entry with isBought and isDefaultPart
        // true. Entries from here on start unbought and not default.
        DroneData.allDroneBodies[15] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.185267f, -0.1454646f),
                    new Vector2(-1.185267f, 0f),
                    new Vector2(-1.26608f, -0.01077515f),
                    new Vector2(-1.293018f, -0.140077f)
                },
                new Vector2[]
                {
                    new Vector2(1.287631f, -0.005387576f),
                    new Vector2(1.185267f, -0.0215503f),
                    new Vector2(1.185267f, -0.140077f),
                    new Vector2(1.325344f, -0.1346894f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = true,
            partIndex = 15,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = true,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.504002f, -0.3500004f),
                new Vector2(-1.508f, -0.3500004f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(76.1796f, 90.0001f, 0f),
                new Vector3(77.932f, -90f, -180f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.607914f, -0.2206917f),
                    new Vector2(-1.535336f, 0.3585587f),
                    new Vector2(-1.263855f, 0.421299f),
                    new Vector2(-1.240143f, 0.2133827f),
                    new Vector2(-1.344734f, -0.244194f)
                },
                new Vector2[]
                {
                    new Vector2(1.371849f, -0.2671108f),
                    new Vector2(1.249363f, 0.2221375f),
                    new Vector2(1.265209f, 0.4222775f),
                    new Vector2(1.540413f, 0.3837471f),
                    new Vector2(1.611404f, -0.2231045f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_15",
            propellerImageMenu = "Drones/Propellers/propellers_15",
            smallImagePath = "Drones/SmallBodies/smallBody_15"
        };
        // Body 16 begins the entries with isBought and isDefaultPart false. It costs 400
        // batteries, the same as the cheapest default bodies. It has four propellers at x = ±2.037
        // and -2.048, at y = 0.308 and y = 0.419. Its propeller scale, (0.2254464, 0.3516692,
        // 0.2030911), is not used by any other body. The left collider has 18 points and the right
        // collider has 19, with outer edges at about x = ±2.149.
        DroneData.allDroneBodies[16] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.363057f, -0.08620121f),
                    new Vector2(-1.190654f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.03232545f),
                    new Vector2(-1.196042f, -0.005387576f),
                    new Vector2(-1.912589f, 0.2101155f),
                    new Vector2(-1.928752f, 0.2424409f),
                    new Vector2(-1.95569f, 0.2693788f),
                    new Vector2(-2.106542f, 0.2693788f),
                    new Vector2(-2.117317f, 0.2639912f),
                    new Vector2(-2.144255f, 0.1993403f),
                    new Vector2(-2.144255f, -0.02693788f),
                    new Vector2(-2.095767f, -0.1454646f),
                    new Vector2(-2.063442f, -0.1885651f),
                    new Vector2(-1.998791f, -0.1885651f),
                    new Vector2(-1.93414f, -0.08620121f),
                    new Vector2(-1.874876f, -0.03232545f),
                    new Vector2(-1.740187f, -0.0215503f)
                },
                new Vector2[]
                {
                    new Vector2(2.149643f, 0.1885651f),
                    new Vector2(2.117317f, 0.2693788f),
                    new Vector2(1.950302f, 0.2693788f),
                    new Vector2(1.901814f, 0.2047279f),
                    new Vector2(1.788675f, 0.140077f),
                    new Vector2(1.190654f, 0.005387576f),
                    new Vector2(1.179879f, -0.03232545f),
                    new Vector2(1.179879f, -0.1562397f),
                    new Vector2(1.190654f, -0.1670149f),
                    new Vector2(1.201429f, -0.1670149f),
                    new Vector2(1.740187f, -0.0215503f),
                    new Vector2(1.912589f, -0.03771303f),
                    new Vector2(1.939527f, -0.07003848f),
                    new Vector2(1.97724f, -0.1562397f),
                    new Vector2(2.020341f, -0.1885651f),
                    new Vector2(2.052666f, -0.1885651f),
                    new Vector2(2.095767f, -0.1508521f),
                    new Vector2(2.13348f, -0.09158879f),
                    new Vector2(2.149643f, -0.03232545f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 16,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.037f, 0.308f),
                new Vector2(2.037f, 0.419f),
                new Vector2(-2.048f, 0.419f),
                new Vector2(-2.048f, 0.308f)
            },
            propellerLocaScaleInGame = new Vector3(0.2254464f, 0.3516692f, 0.2030911f),
            propellersColor = new Color(0.8980393f, 0.007843138f, 0.7372549f, 1f),
            imagePath = "Drones/Bodies/droneBody_16",
            propellerImageMenu = "Drones/Propellers/propellers_16",
            smallImagePath = "Drones/SmallBodies/smallBody_16"
        };
        // Body 17 goes back to two propellers, at (-2.025, 0.254) and (2.022, 0.2539997). It
        // introduces the propeller scale (0.2029597, 0.5184206, 0.1828343), which bodies 18 and 19
        // reuse. The left collider has 13 points and the right collider has 14. The right collider
        // includes the point (1.93414, -0.01077515) between inner and outer points, so its outline
        // is not convex. It is priced at 400 and starts unbought.
        DroneData.allDroneBodies[17] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.179879f, -0.17779f),
                    new Vector2(-1.179879f, -0.005387576f),
                    new Vector2(-1.567785f, 0.005387576f),
                    new Vector2(-1.923365f, 0.1670149f),
                    new Vector2(-1.917977f, 0.1885651f),
                    new Vector2(-1.928752f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1993403f),
                    new Vector2(-2.122705f, 0.1939527f),
                    new Vector2(-2.122705f, -0.1670149f),
                    new Vector2(-2.095767f, -0.215503f),
                    new Vector2(-1.939527f, -0.215503f),
                    new Vector2(-1.912589f, -0.1562397f),
                    new Vector2(-1.944915f, -0.005387576f)
                },
                new Vector2[]
                {
                    new Vector2(2.122705f, 0.1939527f),
                    new Vector2(2.117317f, 0.1993403f),
                    new Vector2(1.912589f, 0.1993403f),
                    new Vector2(1.842551f, 0.1293018f),
                    new Vector2(1.605498f, 0.005387576f),
                    new Vector2(1.190654f, -0.005387576f),
                    new Vector2(1.179879f, -0.01616273f),
                    new Vector2(1.179879f, -0.1454646f),
                    new Vector2(1.196042f, -0.1616273f),
                    new Vector2(1.93414f, -0.01077515f),
                    new Vector2(1.923365f, -0.2101155f),
                    new Vector2(1.928752f, -0.215503f),
                    new Vector2(2.117317f, -0.215503f),
                    new Vector2(2.122705f, -0.1939527f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 17,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025f, 0.254f),
                new Vector2(2.022f, 0.2539997f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.09803922f, 0.7686275f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_17",
            propellerImageMenu = "Drones/Propellers/propellers_17",
            smallImagePath = "Drones/SmallBodies/smallBody_17"
        };
        // Body 18 shares body 17's propeller scale and has two propellers at y = 0.252, listed
        // right first. Its right polygon has 15 points and its left polygon has 14. Several points
        // repeat body 17 exactly, such as (-1.567785, 0.005387576) and (1.842551, 0.1293018), so
        // the two outlines differ mainly along their lower edges. Its color (0.02638411,
        // 0.7644871, 0.8970588, 1) differs from body 19's only in the second component.
        DroneData.allDroneBodies[18] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.106542f, -0.05926333f),
                    new Vector2(2.122705f, 0.1939527f),
                    new Vector2(2.117317f, 0.1993403f),
                    new Vector2(1.912589f, 0.1993403f),
                    new Vector2(1.842551f, 0.1293018f),
                    new Vector2(1.605498f, 0.005387576f),
                    new Vector2(1.190654f, -0.005387576f),
                    new Vector2(1.179879f, -0.01616273f),
                    new Vector2(1.179879f, -0.1454646f),
                    new Vector2(1.196042f, -0.1616273f),
                    new Vector2(1.648598f, -0.09697636f),
                    new Vector2(1.939527f, -0.215503f),
                    new Vector2(2.095767f, -0.215503f),
                    new Vector2(2.106542f, -0.2047279f),
                    new Vector2(2.122705f, -0.17779f)
                },
                new Vector2[]
                {
                    new Vector2(-1.179879f, -0.1508521f),
                    new Vector2(-1.179879f, -0.01616273f),
                    new Vector2(-1.190654f, -0.005387576f),
                    new Vector2(-1.567785f, 0.005387576f),
                    new Vector2(-1.923365f, 0.1670149f),
                    new Vector2(-1.917977f, 0.1885651f),
                    new Vector2(-1.928752f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1993403f),
                    new Vector2(-2.122705f, 0.1939527f),
                    new Vector2(-2.122705f, -0.1670149f),
                    new Vector2(-2.095767f, -0.215503f),
                    new Vector2(-1.944915f, -0.215503f),
                    new Vector2(-1.675536f, -0.1131391f),
                    new Vector2(-1.185267f, -0.1616273f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 18,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.252f),
                new Vector2(-2.025002f, 0.252f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.02638411f, 0.7644871f, 0.8970588f, 1f),
            imagePath = "Drones/Bodies/droneBody_18",
            propellerImageMenu = "Drones/Propellers/propellers_18",
            smallImagePath = "Drones/SmallBodies/smallBody_18"
        };
        // Body 19 has four propellers: an upper pair at y = 0.26 and a lower pair at y = -0.25, at
        // x = -2.025002 and 2.021999. The lower pair sits just below the lowest collider point of
        // -0.215503. Both colliders have 15 points. It keeps the propeller scale and price of
        // bodies 17 and 18.
        DroneData.allDroneBodies[19] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.122705f, 0.1939527f),
                    new Vector2(2.11193f, 0.1993403f),
                    new Vector2(1.93414f, 0.1993403f),
                    new Vector2(1.917977f, 0.1939527f),
                    new Vector2(1.944915f, 0f),
                    new Vector2(1.196042f, 0f),
                    new Vector2(1.185267f, -0.01077515f),
                    new Vector2(1.185267f, -0.1454646f),
                    new Vector2(1.196042f, -0.1562397f),
                    new Vector2(1.60011f, -0.09697636f),
                    new Vector2(1.912589f, -0.1346894f),
                    new Vector2(1.939527f, -0.215503f),
                    new Vector2(2.117317f, -0.215503f),
                    new Vector2(2.122705f, 0.02693788f),
                    new Vector2(2.106542f, 0.05926333f)
                },
                new Vector2[]
                {
                    new Vector2(-1.185267f, -0.1616273f),
                    new Vector2(-1.179879f, -0.1454646f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.190654f, 0f),
                    new Vector2(-1.842551f, 0.005387576f),
                    new Vector2(-1.939527f, 0.07542606f),
                    new Vector2(-1.907202f, 0.1616273f),
                    new Vector2(-1.917977f, 0.1993403f),
                    new Vector2(-2.106542f, 0.1993403f),
                    new Vector2(-2.117317f, 0.1939527f),
                    new Vector2(-2.106542f, 0.02693788f),
                    new Vector2(-2.117317f, 0.0215503f),
                    new Vector2(-2.11193f, -0.215503f),
                    new Vector2(-1.928752f, -0.215503f),
                    new Vector2(-1.917977f, -0.1454646f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 19,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.26f),
                new Vector2(2.021999f, 0.26f),
                new Vector2(2.021999f, -0.25f),
                new Vector2(-2.025002f, -0.25f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.5184206f, 0.1828343f),
            propellersColor = new Color(0.02638411f, 0.4286959f, 0.8970588f, 1f),
            imagePath = "Drones/Bodies/droneBody_19",
            propellerImageMenu = "Drones/Propellers/propellers_19",
            smallImagePath = "Drones/SmallBodies/smallBody_19"
        };
        // Body 20 has two propellers at y = 0.299 with a tall propeller scale, whose second
        // component 0.9331581 is the largest in the table; body 21 uses the same value. The left
        // collider has 19 points and the right collider has 16. Their outer tops are at y =
        // 0.1993403 and their lowest points near -0.1886. The left outline's outer end narrows
        // through points such as (-2.058054, -0.08620121) instead of ending in a square corner.
        DroneData.allDroneBodies[20] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.201429f, 0.01077515f),
                    new Vector2(-1.702474f, -0.05926333f),
                    new Vector2(-1.907202f, 0.01616273f),
                    new Vector2(-1.928752f, 0.08620121f),
                    new Vector2(-1.928752f, 0.1885651f),
                    new Vector2(-1.939527f, 0.1993403f),
                    new Vector2(-2.090379f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1831776f),
                    new Vector2(-2.117317f, 0.1724024f),
                    new Vector2(-2.117317f, 0.04310061f),
                    new Vector2(-2.101155f, -0.01616273f),
                    new Vector2(-2.058054f, -0.08620121f),
                    new Vector2(-1.95569f, -0.1724024f),
                    new Vector2(-1.917977f, -0.1885651f),
                    new Vector2(-1.745575f, -0.1831776f),
                    new Vector2(-1.557009f, -0.1293018f)
                },
                new Vector2[]
                {
                    new Vector2(2.122705f, 0.07542606f),
                    new Vector2(2.122705f, 0.1831776f),
                    new Vector2(2.095767f, 0.1993403f),
                    new Vector2(1.944915f, 0.1993403f),
                    new Vector2(1.928752f, 0.1939527f),
                    new Vector2(1.93414f, 0.09697636f),
                    new Vector2(1.917977f, 0.0215503f),
                    new Vector2(1.79945f, -0.05926333f),
                    new Vector2(1.201429f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.17779f),
                    new Vector2(1.562397f, -0.1293018f),
                    new Vector2(1.788675f, -0.1885651f),
                    new Vector2(1.917977f, -0.1831776f),
                    new Vector2(2.041891f, -0.1077515f),
                    new Vector2(2.095767f, -0.02693788f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 20,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.299f),
                new Vector2(-2.025002f, 0.299f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.9331581f, 0.1828343f),
            propellersColor = new Color(0.4901961f, 0.8901961f, 0.09803922f, 1f),
            imagePath = "Drones/Bodies/droneBody_20",
            propellerImageMenu = "Drones/Propellers/propellers_20",
            smallImagePath = "Drones/SmallBodies/smallBody_20"
        };
        // Body 21 shares body 20's propeller scale and places its two propellers at y = 0.28. Its
        // colliders drop to y = -0.4040682 on both sides, among the lowest in the table. The right
        // polygon has 18 points and the left polygon has 17. The inner points repeat body 20's,
        // for example (-1.702474, -0.05926333) and (1.201429, 0.005387576), while the outer ends
        // extend downward.
        DroneData.allDroneBodies[21] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.11193f, 0.1993403f),
                    new Vector2(1.944915f, 0.1993403f),
                    new Vector2(1.93414f, 0.1885651f),
                    new Vector2(1.928752f, 0f),
                    new Vector2(1.804838f, -0.05926333f),
                    new Vector2(1.201429f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1616273f),
                    new Vector2(1.190654f, -0.17779f),
                    new Vector2(1.503134f, -0.1239142f),
                    new Vector2(1.810225f, -0.1939527f),
                    new Vector2(1.928752f, -0.1885651f),
                    new Vector2(1.93414f, -0.3448049f),
                    new Vector2(1.961078f, -0.4040682f),
                    new Vector2(2.074217f, -0.4040682f),
                    new Vector2(2.11193f, -0.3663552f),
                    new Vector2(2.122705f, -0.3340297f),
                    new Vector2(2.122705f, 0.1885651f)
                },
                new Vector2[]
                {
                    new Vector2(-1.476196f, -0.1239142f),
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.201429f, 0.005387576f),
                    new Vector2(-1.702474f, -0.05926333f),
                    new Vector2(-1.928752f, 0.01077515f),
                    new Vector2(-1.928752f, 0.1885651f),
                    new Vector2(-1.939527f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.11193f, -0.3286421f),
                    new Vector2(-2.095767f, -0.3663552f),
                    new Vector2(-2.090379f, -0.4040682f),
                    new Vector2(-1.939527f, -0.4040682f),
                    new Vector2(-1.928752f, -0.1885651f),
                    new Vector2(-1.79945f, -0.1939527f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 21,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.28f),
                new Vector2(2.021999f, 0.28f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.9331581f, 0.1828343f),
            propellersColor = new Color(0.9686275f, 0.01176471f, 0.01176471f, 1f),
            imagePath = "Drones/Bodies/droneBody_21",
            propellerImageMenu = "Drones/Propellers/propellers_21",
            smallImagePath = "Drones/SmallBodies/smallBody_21"
        };
        // Body 22 has two propellers at y = 0.329 and the propeller scale (0.2029597, 0.6065534,
        // 0.1828343). Its right polygon has 19 points and reaches x = 2.15503 at y = 0.17779. The
        // left polygon has 16 points and reaches x = -2.149643 at the same height. The left
        // polygon's first points, (-1.185267, 0.005387576) then (-1.605498, -0.04310061) and
        // (-1.821001, 0.0215503), match body 27 exactly.
        DroneData.allDroneBodies[22] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.917977f, -0.09697636f),
                    new Vector2(1.93414f, -0.1508521f),
                    new Vector2(1.944915f, -0.1616273f),
                    new Vector2(2.101155f, -0.1616273f),
                    new Vector2(2.11193f, -0.1508521f),
                    new Vector2(2.15503f, 0.17779f),
                    new Vector2(2.106542f, 0.2532161f),
                    new Vector2(1.939527f, 0.2532161f),
                    new Vector2(1.907202f, 0.215503f),
                    new Vector2(1.858714f, 0.05926333f),
                    new Vector2(1.750962f, -0.01616273f),
                    new Vector2(1.411545f, -0.03771303f),
                    new Vector2(1.185267f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1616273f),
                    new Vector2(1.190654f, -0.1724024f),
                    new Vector2(1.562397f, -0.1885651f),
                    new Vector2(1.772512f, -0.1346894f),
                    new Vector2(1.858714f, -0.08620121f)
                },
                new Vector2[]
                {
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.605498f, -0.04310061f),
                    new Vector2(-1.821001f, 0.0215503f),
                    new Vector2(-1.939527f, 0.2532161f),
                    new Vector2(-2.101155f, 0.2532161f),
                    new Vector2(-2.144255f, 0.1993403f),
                    new Vector2(-2.149643f, 0.17779f),
                    new Vector2(-2.106542f, -0.1562397f),
                    new Vector2(-2.095767f, -0.1616273f),
                    new Vector2(-1.939527f, -0.1616273f),
                    new Vector2(-1.928752f, -0.1508521f),
                    new Vector2(-1.896427f, -0.08081364f),
                    new Vector2(-1.664761f, -0.1670149f),
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1616273f),
                    new Vector2(-1.179879f, -0.01077515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 22,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.329f),
                new Vector2(-2.025002f, 0.329f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.6065534f, 0.1828343f),
            propellersColor = new Color(0.9117647f, 0.5322232f, 0.006704159f, 1f),
            imagePath = "Drones/Bodies/droneBody_22",
            propellerImageMenu = "Drones/Propellers/propellers_22",
            smallImagePath = "Drones/SmallBodies/smallBody_22"
        };
        // Body 23 has four propellers: an upper pair at y = 0.423 and a lower pair near y =
        // -0.136. The last entry uses x = -2.032 where the others use -2.025002. Its colliders
        // reach up to y = 0.3340297 on both sides. The right polygon has 16 points and the left
        // polygon has 19. The left polygon starts with two points at x = -1.282243 that differ
        // only by 0.0108 in y.
        DroneData.allDroneBodies[23] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.874876f, 0f),
                    new Vector2(1.93414f, -0.07542606f),
                    new Vector2(1.944915f, -0.08081364f),
                    new Vector2(2.101155f, -0.08081364f),
                    new Vector2(2.11193f, -0.07003848f),
                    new Vector2(2.15503f, 0.2532161f),
                    new Vector2(2.101155f, 0.3340297f),
                    new Vector2(1.944915f, 0.3340297f),
                    new Vector2(1.917977f, 0.3232546f),
                    new Vector2(1.853326f, 0.1454646f),
                    new Vector2(1.713249f, 0.04848818f),
                    new Vector2(1.486971f, 0f),
                    new Vector2(1.179879f, 0.01616273f),
                    new Vector2(1.179879f, -0.1616273f),
                    new Vector2(1.196042f, -0.1670149f),
                    new Vector2(1.470808f, -0.1562397f)
                },
                new Vector2[]
                {
                    new Vector2(-1.282243f, 0.005387576f),
                    new Vector2(-1.282243f, -0.005387576f),
                    new Vector2(-1.486971f, 0f),
                    new Vector2(-1.794063f, 0.08620121f),
                    new Vector2(-1.880264f, 0.1885651f),
                    new Vector2(-1.896427f, 0.2801539f),
                    new Vector2(-1.928752f, 0.3340297f),
                    new Vector2(-2.117317f, 0.3340297f),
                    new Vector2(-2.149643f, 0.2586036f),
                    new Vector2(-2.106542f, -0.07003848f),
                    new Vector2(-2.095767f, -0.08081364f),
                    new Vector2(-1.939527f, -0.08081364f),
                    new Vector2(-1.928752f, -0.07003848f),
                    new Vector2(-1.896427f, -0.005387576f),
                    new Vector2(-1.330731f, -0.1670149f),
                    new Vector2(-1.190654f, -0.1670149f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.005387576f),
                    new Vector2(-1.185267f, 0.01077515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 23,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.025002f, 0.423f),
                new Vector2(2.021999f, 0.423f),
                new Vector2(2.021999f, -0.136f),
                new Vector2(-2.032f, -0.1360016f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.8643377f, 0.1828343f),
            propellersColor = new Color(0.003921569f, 0.9490197f, 0.9529412f, 1f),
            imagePath = "Drones/Bodies/droneBody_23",
            propellerImageMenu = "Drones/Propellers/propellers_23",
            smallImagePath = "Drones/SmallBodies/smallBody_23"
        };
        // Body 24 has two propellers at y = 0.291. Its left collider has 22 points, the most of
        // any single polygon in the table, and the right collider has 19. Both drop to y =
        // -0.4040682 and rise to y = 0.1993403. The right side dips in through (1.917977,
        // -0.1185267) just below its top corner, so its outline is not convex.
        DroneData.allDroneBodies[24] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.106542f, 0.1993403f),
                    new Vector2(1.944915f, 0.1993403f),
                    new Vector2(1.93414f, 0.1885651f),
                    new Vector2(1.917977f, -0.1185267f),
                    new Vector2(1.794063f, 0.01616273f),
                    new Vector2(1.573172f, 0.07003848f),
                    new Vector2(1.330731f, 0.05387576f),
                    new Vector2(1.179879f, -0.005387576f),
                    new Vector2(1.179879f, -0.1562397f),
                    new Vector2(1.212205f, -0.1670149f),
                    new Vector2(1.540847f, -0.05926333f),
                    new Vector2(1.702474f, -0.07542606f),
                    new Vector2(1.864101f, -0.1831776f),
                    new Vector2(1.93414f, -0.35558f),
                    new Vector2(1.993403f, -0.4040682f),
                    new Vector2(2.047279f, -0.4040682f),
                    new Vector2(2.079604f, -0.393293f),
                    new Vector2(2.117317f, -0.3448049f),
                    new Vector2(2.117317f, 0.1939527f)
                },
                new Vector2[]
                {
                    new Vector2(-1.309181f, -0.1131391f),
                    new Vector2(-1.201429f, -0.1670149f),
                    new Vector2(-1.174492f, -0.1562397f),
                    new Vector2(-1.174492f, -0.01616273f),
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.411545f, 0.06465091f),
                    new Vector2(-1.686311f, 0.05387576f),
                    new Vector2(-1.794063f, 0.005387576f),
                    new Vector2(-1.907202f, -0.1131391f),
                    new Vector2(-1.923365f, 0.1885651f),
                    new Vector2(-1.93414f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.11193f, -0.3286421f),
                    new Vector2(-2.095767f, -0.3663552f),
                    new Vector2(-2.074217f, -0.393293f),
                    new Vector2(-2.052666f, -0.4040682f),
                    new Vector2(-1.988016f, -0.4040682f),
                    new Vector2(-1.923365f, -0.3771303f),
                    new Vector2(-1.880264f, -0.215503f),
                    new Vector2(-1.767125f, -0.1023639f),
                    new Vector2(-1.62166f, -0.05926333f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 24,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.021999f, 0.291f),
                new Vector2(-2.025002f, 0.291f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.6374494f, 0.1828343f),
            propellersColor = new Color(0.9921569f, 0.003921569f, 0.003921569f, 1f),
            imagePath = "Drones/Bodies/droneBody_24",
            propellerImageMenu = "Drones/Propellers/propellers_24",
            smallImagePath = "Drones/SmallBodies/smallBody_24"
        };
        // Body 25 is the only 400-priced body with six propellers. They form pairs at y = 0.385,
        // -0.048 and -0.138, with the right x at 2.041 and the left x at about -2.044. Both
        // colliders have 19 points and rise to y = 0.3394173. Their outer ends sit between y =
        // -0.03771303 and 0.3394173, roughly mirrored across x = 0. Its propeller scale's second
        // component, 0.3984059, is also used by body 26.
        DroneData.allDroneBodies[25] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.874876f, 0.03771303f),
                    new Vector2(1.896427f, 0.03232545f),
                    new Vector2(1.961078f, -0.03771303f),
                    new Vector2(2.106542f, -0.03771303f),
                    new Vector2(2.128093f, -0.02693788f),
                    new Vector2(2.144255f, 0.03771303f),
                    new Vector2(2.144255f, 0.2639912f),
                    new Vector2(2.128093f, 0.3124794f),
                    new Vector2(2.106542f, 0.3394173f),
                    new Vector2(1.950302f, 0.3394173f),
                    new Vector2(1.939527f, 0.3340297f),
                    new Vector2(1.670148f, 0.1454646f),
                    new Vector2(1.190654f, 0f),
                    new Vector2(1.179879f, -0.01616273f),
                    new Vector2(1.179879f, -0.1508521f),
                    new Vector2(1.190654f, -0.1616273f),
                    new Vector2(1.212205f, -0.1562397f),
                    new Vector2(1.314569f, -0.09158879f),
                    new Vector2(1.745575f, 0.03771303f)
                },
                new Vector2[]
                {
                    new Vector2(-1.874876f, 0.2586036f),
                    new Vector2(-1.95569f, 0.3394173f),
                    new Vector2(-2.106542f, 0.3394173f),
                    new Vector2(-2.122705f, 0.3286421f),
                    new Vector2(-2.144255f, 0.2693788f),
                    new Vector2(-2.144255f, 0.03771303f),
                    new Vector2(-2.128093f, -0.01616273f),
                    new Vector2(-2.106542f, -0.03771303f),
                    new Vector2(-1.95569f, -0.03771303f),
                    new Vector2(-1.880264f, 0.03771303f),
                    new Vector2(-1.880264f, 0.04310061f),
                    new Vector2(-1.745575f, 0.03771303f),
                    new Vector2(-1.249918f, -0.1239142f),
                    new Vector2(-1.206817f, -0.1616273f),
                    new Vector2(-1.190654f, -0.1616273f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.02693788f),
                    new Vector2(-1.190654f, 0f),
                    new Vector2(-1.212205f, 0.01616273f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 25,
            price = new Price
            {
                batteries = 400U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.044f, 0.385f),
                new Vector2(2.041f, 0.385f),
                new Vector2(2.041f, -0.048f),
                new Vector2(-2.043999f, -0.048f),
                new Vector2(-2.043999f, -0.138f),
                new Vector2(2.041f, -0.138f)
            },
            propellerLocaScaleInGame = new Vector3(0.2029597f, 0.3984059f, 0.1828343f),
            propellersColor = new Color(0.3568628f, 0.8588236f, 0.09411766f, 1f),
            imagePath = "Drones/Bodies/droneBody_25",
            propellerImageMenu = "Drones/Propellers/propellers_25",
            smallImagePath = "Drones/SmallBodies/smallBody_25"
        };
        // Body 26 starts the 600-priced non-default bodies and has six propellers. One pair is at
        // y = 0.22 and two lower pairs are at y = -0.296 and y = -0.393, all at x = 2.0155 or
        // -2.0185, give or take float noise. The right collider has 13 points and the left
        // collider has 16, both reaching down to y = -0.2801539. The lower propellers sit below
        // that edge. The propeller scale begins with 0.2004227.
        DroneData.allDroneBodies[26] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.939527f, 0.1724024f),
                    new Vector2(1.928752f, 0.1616273f),
                    new Vector2(1.928752f, 0.005387576f),
                    new Vector2(1.79945f, -0.05926333f),
                    new Vector2(1.201429f, 0.005387576f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.17779f),
                    new Vector2(1.503134f, -0.1239142f),
                    new Vector2(1.928752f, -0.1885651f),
                    new Vector2(1.912589f, -0.2801539f),
                    new Vector2(2.11193f, -0.2801539f),
                    new Vector2(2.11193f, 0.1670149f),
                    new Vector2(2.101155f, 0.1724024f)
                },
                new Vector2[]
                {
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.201429f, 0.005387576f),
                    new Vector2(-1.79945f, -0.05926333f),
                    new Vector2(-1.928752f, 0.01077515f),
                    new Vector2(-1.928752f, 0.1616273f),
                    new Vector2(-1.939527f, 0.1724024f),
                    new Vector2(-2.101155f, 0.1724024f),
                    new Vector2(-2.11193f, 0.1616273f),
                    new Vector2(-2.11193f, -0.2639912f),
                    new Vector2(-2.095767f, -0.2801539f),
                    new Vector2(-1.93414f, -0.2801539f),
                    new Vector2(-1.880264f, -0.1885651f),
                    new Vector2(-1.794063f, -0.1939527f),
                    new Vector2(-1.557009f, -0.1293018f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 26,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.0155f, 0.22f),
                new Vector2(-2.0185f, 0.22f),
                new Vector2(-2.018501f, -0.296f),
                new Vector2(2.015499f, -0.296f),
                new Vector2(2.015499f, -0.393f),
                new Vector2(-2.018501f, -0.393f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.3984059f, 0.1828343f),
            propellersColor = new Color(0.7215686f, 0.07450981f, 0.2745098f, 1f),
            imagePath = "Drones/Bodies/droneBody_26",
            propellerImageMenu = "Drones/Propellers/propellers_26",
            smallImagePath = "Drones/SmallBodies/smallBody_26"
        };
        // Body 27 has six propellers, at y = 0.43, 0.294 and -0.255. Its colliders are the widest
        // in the table, up to x = 2.214294 on the right and -2.219681 on the left. Both polygons
        // have 19 points. Its right outline repeats several points of body 31's, such as
        // (1.864101, 0.08081364) and (1.605498, -0.04310061), and its left outline starts with the
        // same points as body 22's.
        DroneData.allDroneBodies[27] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.939527f, -0.1616273f),
                    new Vector2(2.095767f, -0.1616273f),
                    new Vector2(2.138868f, -0.1023639f),
                    new Vector2(2.165806f, -0.1077515f),
                    new Vector2(2.187356f, -0.07542606f),
                    new Vector2(2.214294f, 0.1454646f),
                    new Vector2(2.203519f, 0.1670149f),
                    new Vector2(2.095767f, 0.2532161f),
                    new Vector2(1.93414f, 0.2532161f),
                    new Vector2(1.901814f, 0.215503f),
                    new Vector2(1.864101f, 0.08081364f),
                    new Vector2(1.804838f, 0.01077515f),
                    new Vector2(1.605498f, -0.04310061f),
                    new Vector2(1.206817f, 0.005387576f),
                    new Vector2(1.179879f, -0.005387576f),
                    new Vector2(1.179879f, -0.1670149f),
                    new Vector2(1.217592f, -0.1885651f),
                    new Vector2(1.740187f, -0.1508521f),
                    new Vector2(1.858714f, -0.08620121f)
                },
                new Vector2[]
                {
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.605498f, -0.04310061f),
                    new Vector2(-1.821001f, 0.0215503f),
                    new Vector2(-1.939527f, 0.2532161f),
                    new Vector2(-2.095767f, 0.2532161f),
                    new Vector2(-2.117317f, 0.2370533f),
                    new Vector2(-2.149643f, 0.1724024f),
                    new Vector2(-2.214294f, 0.1724024f),
                    new Vector2(-2.219681f, 0.03232545f),
                    new Vector2(-2.176581f, -0.09158879f),
                    new Vector2(-2.165806f, -0.1077515f),
                    new Vector2(-2.095767f, -0.1616273f),
                    new Vector2(-1.939527f, -0.1616273f),
                    new Vector2(-1.928752f, -0.1508521f),
                    new Vector2(-1.896427f, -0.08081364f),
                    new Vector2(-1.664761f, -0.1670149f),
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1616273f),
                    new Vector2(-1.179879f, -0.01077515f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 27,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.018501f, 0.43f),
                new Vector2(2.015499f, 0.43f),
                new Vector2(2.015499f, 0.294f),
                new Vector2(-2.018501f, 0.294f),
                new Vector2(-2.018501f, -0.255f),
                new Vector2(2.015499f, -0.255f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.6673297f, 0.1828343f),
            propellersColor = new Color(0.9843138f, 0.7490196f, 0f, 1f),
            imagePath = "Drones/Bodies/droneBody_27",
            propellerImageMenu = "Drones/Propellers/propellers_27",
            smallImagePath = "Drones/SmallBodies/smallBody_27"
        };
        // Body 28 is the only body whose colliderPoints holds four polygons instead of two.
        // Besides the main left (20 points) and right (19 points) outlines, there is a 12-point
        // right polygon and a 9-point left polygon near x = ±1.6 to ±1.93. Each of these small
        // polygons includes a tight group of points within about 0.03 of each other. Code that
        // walks colliderPoints must use the array length, not assume two entries. It has four
        // propellers, at y = 0.385 and 0.251.
        DroneData.allDroneBodies[28] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.767125f, -0.1023639f),
                    new Vector2(-1.62166f, -0.05926333f),
                    new Vector2(-1.309181f, -0.1131391f),
                    new Vector2(-1.201429f, -0.1670149f),
                    new Vector2(-1.174492f, -0.1562397f),
                    new Vector2(-1.174492f, -0.01616273f),
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.928752f, 0.1993403f),
                    new Vector2(-2.101155f, 0.1993403f),
                    new Vector2(-2.11193f, 0.1885651f),
                    new Vector2(-2.128093f, -0.03771303f),
                    new Vector2(-2.144255f, -0.04310061f),
                    new Vector2(-2.138868f, -0.1454646f),
                    new Vector2(-2.117317f, -0.1724024f),
                    new Vector2(-2.11193f, -0.3448049f),
                    new Vector2(-2.074217f, -0.393293f),
                    new Vector2(-2.041891f, -0.4040682f),
                    new Vector2(-1.982628f, -0.4040682f),
                    new Vector2(-1.93414f, -0.3663552f),
                    new Vector2(-1.880264f, -0.215503f)
                },
                new Vector2[]
                {
                    new Vector2(2.144255f, -0.04310061f),
                    new Vector2(2.117317f, -0.03232545f),
                    new Vector2(2.11193f, 0.1885651f),
                    new Vector2(2.101155f, 0.1993403f),
                    new Vector2(1.583947f, 0.1293018f),
                    new Vector2(1.497746f, 0.07003848f),
                    new Vector2(1.26608f, 0.03771303f),
                    new Vector2(1.179879f, -0.005387576f),
                    new Vector2(1.179879f, -0.1562397f),
                    new Vector2(1.201429f, -0.1670149f),
                    new Vector2(1.486971f, -0.07003848f),
                    new Vector2(1.734799f, -0.08620121f),
                    new Vector2(1.842551f, -0.1616273f),
                    new Vector2(1.966465f, -0.393293f),
                    new Vector2(1.998791f, -0.4040682f),
                    new Vector2(2.058054f, -0.4040682f),
                    new Vector2(2.11193f, -0.3663552f),
                    new Vector2(2.117317f, -0.17779f),
                    new Vector2(2.144255f, -0.1454646f)
                },
                new Vector2[]
                {
                    new Vector2(1.917977f, -0.1346894f),
                    new Vector2(1.923365f, -0.1239142f),
                    new Vector2(1.783288f, 0.01077515f),
                    new Vector2(1.643211f, 0.07003848f),
                    new Vector2(1.627048f, 0.05926333f),
                    new Vector2(1.62166f, 0.06465091f),
                    new Vector2(1.60011f, 0.05926333f),
                    new Vector2(1.610885f, 0.05387576f),
                    new Vector2(1.627048f, 0.06465091f),
                    new Vector2(1.923365f, 0.08081364f),
                    new Vector2(1.928752f, -0.1616273f),
                    new Vector2(1.93414f, -0.1562397f)
                },
                new Vector2[]
                {
                    new Vector2(-1.917977f, 0.08620121f),
                    new Vector2(-1.605498f, 0.05926333f),
                    new Vector2(-1.616273f, 0.06465091f),
                    new Vector2(-1.62166f, 0.05926333f),
                    new Vector2(-1.643211f, 0.05926333f),
                    new Vector2(-1.826388f, -0.02693788f),
                    new Vector2(-1.912589f, -0.1131391f),
                    new Vector2(-1.923365f, -0.1508521f),
                    new Vector2(-1.917977f, -0.1508521f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 28,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.385f),
                new Vector2(-2.018501f, 0.385f),
                new Vector2(-2.018501f, 0.251f),
                new Vector2(2.015499f, 0.251f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_28",
            propellerImageMenu = "Drones/Propellers/propellers_28",
            smallImagePath = "Drones/SmallBodies/smallBody_28"
        };
        // Body 29 has four propellers at y = 0.196 and y = 0.33 and the propeller scale
        // (0.2129492, 0.5255222, 0.1828343). Its color (0.8039216, 0, 0.9725491, 1) is the same as
        // bodies 28 and 30. The right collider has 18 points and the left collider has 19. Their
        // tops are at y = 0.1293018 and their bottoms at y = -0.2855415. The left outline bulges
        // outward to x = -2.149643 at y = -0.1993403.
        DroneData.allDroneBodies[29] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.122705f, 0.1293018f),
                    new Vector2(1.93414f, 0.1293018f),
                    new Vector2(1.896427f, 0.04848818f),
                    new Vector2(1.438483f, 0.08081364f),
                    new Vector2(1.201429f, 0.01616273f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1562397f),
                    new Vector2(1.190654f, -0.1670149f),
                    new Vector2(1.201429f, -0.1670149f),
                    new Vector2(1.524684f, -0.05387576f),
                    new Vector2(1.734799f, -0.03771303f),
                    new Vector2(1.79945f, -0.05387576f),
                    new Vector2(1.864101f, -0.09697636f),
                    new Vector2(1.901814f, -0.2370533f),
                    new Vector2(1.939527f, -0.2855415f),
                    new Vector2(2.106542f, -0.2855415f),
                    new Vector2(2.144255f, -0.2370533f),
                    new Vector2(2.15503f, -0.2101155f)
                },
                new Vector2[]
                {
                    new Vector2(-1.745575f, -0.03771303f),
                    new Vector2(-1.583947f, -0.04310061f),
                    new Vector2(-1.190654f, -0.1670149f),
                    new Vector2(-1.179879f, -0.1562397f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.190654f, 0.005387576f),
                    new Vector2(-1.438483f, 0.08620121f),
                    new Vector2(-1.707862f, 0.09158879f),
                    new Vector2(-1.896427f, 0.04848818f),
                    new Vector2(-1.93414f, 0.1293018f),
                    new Vector2(-2.101155f, 0.1293018f),
                    new Vector2(-2.117317f, 0.1023639f),
                    new Vector2(-2.149643f, -0.1993403f),
                    new Vector2(-2.13348f, -0.2370533f),
                    new Vector2(-2.095767f, -0.2855415f),
                    new Vector2(-1.93414f, -0.2855415f),
                    new Vector2(-1.891039f, -0.215503f),
                    new Vector2(-1.885652f, -0.140077f),
                    new Vector2(-1.842551f, -0.07542606f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 29,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.196f),
                new Vector2(-2.018501f, 0.196f),
                new Vector2(-2.018501f, 0.33f),
                new Vector2(2.015499f, 0.33f)
            },
            propellerLocaScaleInGame = new Vector3(0.2129492f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_29",
            propellerImageMenu = "Drones/Propellers/propellers_29",
            smallImagePath = "Drones/SmallBodies/smallBody_29"
        };
        // Body 30 keeps four propellers, at y = 0.17 and y = 0.31, with bodies 28 and 29's color
        // and propeller scale, except that the first component is 0.2004227 rather than 0.2129492.
        // Its colliders are low: the tops are at y = 0.1077515 and the bottoms at -0.3501924. The
        // propellers therefore sit above the top collider edge, at 0.17 and 0.31. The right
        // polygon has 17 points and the left polygon has 18.
        DroneData.allDroneBodies[30] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.15503f, 0.03232545f),
                    new Vector2(2.106542f, 0.1077515f),
                    new Vector2(1.944915f, 0.1077515f),
                    new Vector2(1.923365f, 0.09158879f),
                    new Vector2(1.907202f, 0.05387576f),
                    new Vector2(1.821001f, 0.01616273f),
                    new Vector2(1.185267f, 0f),
                    new Vector2(1.179879f, -0.01077515f),
                    new Vector2(1.179879f, -0.1616273f),
                    new Vector2(1.185267f, -0.1724024f),
                    new Vector2(1.492358f, -0.2586036f),
                    new Vector2(1.901814f, -0.2262782f),
                    new Vector2(1.944915f, -0.3340297f),
                    new Vector2(1.966465f, -0.3501924f),
                    new Vector2(2.009566f, -0.3501924f),
                    new Vector2(2.079604f, -0.3232546f),
                    new Vector2(2.117317f, -0.2963167f)
                },
                new Vector2[]
                {
                    new Vector2(-1.346894f, -0.2316658f),
                    new Vector2(-1.179879f, -0.1670149f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.605498f, -0.0215503f),
                    new Vector2(-1.610885f, -0.01616273f),
                    new Vector2(-1.874876f, 0.03232545f),
                    new Vector2(-1.939527f, 0.1077515f),
                    new Vector2(-2.106542f, 0.1077515f),
                    new Vector2(-2.144255f, 0.05387576f),
                    new Vector2(-2.149643f, 0.03771303f),
                    new Vector2(-2.106542f, -0.3017043f),
                    new Vector2(-2.074217f, -0.3232546f),
                    new Vector2(-1.982628f, -0.3501924f),
                    new Vector2(-1.961078f, -0.3501924f),
                    new Vector2(-1.93414f, -0.3124794f),
                    new Vector2(-1.928752f, -0.2532161f),
                    new Vector2(-1.891039f, -0.2316658f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 30,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(2.015499f, 0.17f),
                new Vector2(-2.018501f, 0.17f),
                new Vector2(-2.018501f, 0.31f),
                new Vector2(2.015499f, 0.31f)
            },
            propellerLocaScaleInGame = new Vector3(0.2004227f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.8039216f, 0f, 0.9725491f, 1f),
            imagePath = "Drones/Bodies/droneBody_30",
            propellerImageMenu = "Drones/Propellers/propellers_30",
            smallImagePath = "Drones/SmallBodies/smallBody_30"
        };
        // Body 31 is the last propeller body and the last at 600 batteries. Its two propellers
        // differ slightly in height, at y = 0.31 on the left and 0.316 on the right. The first
        // propeller scale component, 0.2254756, is the largest among bodies 16 to 31. The right
        // collider has 21 points and the left collider has 20, reaching x = 2.214294 and -2.219681
        // as on body 27.
        DroneData.allDroneBodies[31] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(2.214294f, 0.1454646f),
                    new Vector2(2.203519f, 0.1670149f),
                    new Vector2(2.095767f, 0.2532161f),
                    new Vector2(1.93414f, 0.2532161f),
                    new Vector2(1.901814f, 0.215503f),
                    new Vector2(1.864101f, 0.08081364f),
                    new Vector2(1.804838f, 0.01077515f),
                    new Vector2(1.605498f, -0.04310061f),
                    new Vector2(1.206817f, 0.005387576f),
                    new Vector2(1.179879f, -0.005387576f),
                    new Vector2(1.179879f, -0.1670149f),
                    new Vector2(1.217592f, -0.1885651f),
                    new Vector2(1.788675f, -0.1239142f),
                    new Vector2(1.858714f, -0.08620121f),
                    new Vector2(1.912589f, -0.1023639f),
                    new Vector2(1.93414f, -0.1616273f),
                    new Vector2(1.998791f, -0.2316658f),
                    new Vector2(2.074217f, -0.2316658f),
                    new Vector2(2.128093f, -0.1023639f),
                    new Vector2(2.165806f, -0.1131391f),
                    new Vector2(2.187356f, -0.07542606f)
                },
                new Vector2[]
                {
                    new Vector2(-1.303793f, -0.1939527f),
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.179879f, -0.1616273f),
                    new Vector2(-1.179879f, -0.01077515f),
                    new Vector2(-1.185267f, 0.005387576f),
                    new Vector2(-1.605498f, -0.04310061f),
                    new Vector2(-1.821001f, 0.0215503f),
                    new Vector2(-1.939527f, 0.2532161f),
                    new Vector2(-2.095767f, 0.2532161f),
                    new Vector2(-2.117317f, 0.2370533f),
                    new Vector2(-2.15503f, 0.17779f),
                    new Vector2(-2.219681f, 0.1616273f),
                    new Vector2(-2.219681f, 0.005387576f),
                    new Vector2(-2.165806f, -0.1131391f),
                    new Vector2(-2.117317f, -0.1023639f),
                    new Vector2(-2.090379f, -0.1993403f),
                    new Vector2(-2.041891f, -0.2316658f),
                    new Vector2(-1.998791f, -0.2316658f),
                    new Vector2(-1.939527f, -0.1670149f),
                    new Vector2(-1.896427f, -0.08620121f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 31,
            price = new Price
            {
                batteries = 600U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = true,
            propellerCoordinatesInGame = new Vector2[]
            {
                new Vector2(-2.018501f, 0.31f),
                new Vector2(2.015499f, 0.316f)
            },
            propellerLocaScaleInGame = new Vector3(0.2254756f, 0.5255222f, 0.1828343f),
            propellersColor = new Color(0.9882354f, 0.5450981f, 0.007843138f, 1f),
            imagePath = "Drones/Bodies/droneBody_31",
            propellerImageMenu = "Drones/Propellers/propellers_31",
            smallImagePath = "Drones/SmallBodies/smallBody_31"
        };
        // Body 32 is the first non-default jet body and costs 1000 batteries. Both engine
        // rotations are (90, -90, 0), and both engines sit at y = -0.4799995, at x = -1.41 and
        // 1.408. The body colliders are small quads near x = ±1.16 to ±1.23. Each jet collider has
        // 6 points, from about y = -0.369 to y = 0.236. The flame size is 0.7.
        DroneData.allDroneBodies[32] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.209751f, -0.14711f),
                    new Vector2(-1.166191f, -0.1453781f),
                    new Vector2(-1.155239f, -0.05387497f),
                    new Vector2(-1.217064f, -0.02833557f)
                },
                new Vector2[]
                {
                    new Vector2(1.223331f, -0.04848862f),
                    new Vector2(1.155239f, -0.05926514f),
                    new Vector2(1.155239f, -0.1563301f),
                    new Vector2(1.225719f, -0.182827f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 32,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.41f, -0.4799995f),
                new Vector2(1.408f, -0.4799995f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f),
                new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.339821f, -0.3458977f),
                    new Vector2(-1.474533f, -0.3453484f),
                    new Vector2(-1.594269f, -0.2161407f),
                    new Vector2(-1.599022f, 0.2357292f),
                    new Vector2(-1.222912f, 0.2256851f),
                    new Vector2(-1.217358f, -0.2896843f)
                },
                new Vector2[]
                {
                    new Vector2(1.321808f, -0.3671951f),
                    new Vector2(1.244816f, -0.2555275f),
                    new Vector2(1.251564f, 0.2175674f),
                    new Vector2(1.590454f, 0.2245255f),
                    new Vector2(1.582447f, -0.2087555f),
                    new Vector2(1.484028f, -0.3686829f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_32",
            propellerImageMenu = "Drones/Propellers/propellers_32",
            smallImagePath = "Drones/SmallBodies/smallBody_32"
        };
        // Body 33 repeats body 32's rotations, flame size and most of its jet collider points. The
        // engines are raised to y = -0.42, and the two upper points of each jet polygon move up to
        // about y = 0.29 to 0.30. The body collider quads differ slightly from body 32's. The
        // right quad is listed first and reaches up to y = 0.06465091.
        DroneData.allDroneBodies[33] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.212205f, 0.06465091f),
                    new Vector2(1.152187f, -0.01077652f),
                    new Vector2(1.155266f, -0.1570053f),
                    new Vector2(1.217592f, -0.1831776f)
                },
                new Vector2[]
                {
                    new Vector2(-1.20229f, -0.1445885f),
                    new Vector2(-1.150215f, -0.1527061f),
                    new Vector2(-1.166901f, -0.01819229f),
                    new Vector2(-1.217766f, 0.009208679f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 33,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.41f, -0.42f),
                new Vector2(1.408001f, -0.42f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f),
                new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.7f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.339821f, -0.3458977f),
                    new Vector2(-1.474533f, -0.3453484f),
                    new Vector2(-1.594269f, -0.2161407f),
                    new Vector2(-1.577156f, 0.2969551f),
                    new Vector2(-1.249153f, 0.2956581f),
                    new Vector2(-1.217358f, -0.2896843f)
                },
                new Vector2[]
                {
                    new Vector2(1.321808f, -0.3671951f),
                    new Vector2(1.244816f, -0.2555275f),
                    new Vector2(1.23407f, 0.2919159f),
                    new Vector2(1.59483f, 0.3032455f),
                    new Vector2(1.582447f, -0.2087555f),
                    new Vector2(1.484028f, -0.3686829f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_33",
            propellerImageMenu = "Drones/Propellers/propellers_33",
            smallImagePath = "Drones/SmallBodies/smallBody_33"
        };
        // Body 34 has its engines at (1.498, -0.45) and (-1.508, -0.45), listed right first, with
        // a flame size of 0.85. Each jet collider has 7 points, and both peak near y = 0.474 at x
        // = ±1.51 to ±1.52. The body colliders have 4 points on the right and 5 points on the
        // left.
        DroneData.allDroneBodies[34] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.282243f, 0.0215503f),
                    new Vector2(1.181503f, 0.01721954f),
                    new Vector2(1.185267f, -0.1616273f),
                    new Vector2(1.298406f, -0.1454646f)
                },
                new Vector2[]
                {
                    new Vector2(-1.185267f, -0.1724024f),
                    new Vector2(-1.174492f, -0.1670149f),
                    new Vector2(-1.174492f, -0.005387576f),
                    new Vector2(-1.271469f, 0.02482605f),
                    new Vector2(-1.294113f, -0.1476097f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 34,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(1.498f, -0.45f),
                new Vector2(-1.508f, -0.45f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f),
                new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.85f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.669479f, -0.2866516f),
                    new Vector2(-1.788685f, 0.3439636f),
                    new Vector2(-1.60886f, 0.3391762f),
                    new Vector2(-1.513603f, 0.4749832f),
                    new Vector2(-1.396564f, 0.3646164f),
                    new Vector2(-1.23975f, 0.3426628f),
                    new Vector2(-1.334873f, -0.2849846f)
                },
                new Vector2[]
                {
                    new Vector2(1.352932f, -0.2884293f),
                    new Vector2(1.238773f, 0.3483238f),
                    new Vector2(1.413052f, 0.364769f),
                    new Vector2(1.518379f, 0.4738159f),
                    new Vector2(1.620369f, 0.3586349f),
                    new Vector2(1.792255f, 0.3455544f),
                    new Vector2(1.667061f, -0.2933693f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_34",
            propellerImageMenu = "Drones/Propellers/propellers_34",
            smallImagePath = "Drones/SmallBodies/smallBody_34"
        };
        // Body 35, the last slot, is a jet body at 1000 batteries with flame size 0.85. Its
        // engines are at (-1.56, -0.39) and (1.58, -0.39). Each jet collider has 6 points,
        // spanning x from about 1.27 to 1.82 on each side, and both body colliders are 4-point
        // quads. It shares the rotation (90, -90, 0) with bodies 32 to 34. After this assignment
        // every index from 0 to 35 has been set once.
        DroneData.allDroneBodies[35] = new DronePartBody
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(1.273647f, 0.02154922f),
                    new Vector2(1.179879f, 0f),
                    new Vector2(1.185267f, -0.1831776f),
                    new Vector2(1.293533f, -0.1349182f)
                },
                new Vector2[]
                {
                    new Vector2(-1.174492f, -0.1724024f),
                    new Vector2(-1.171768f, 0.03005981f),
                    new Vector2(-1.271468f, 0.0215503f),
                    new Vector2(-1.268353f, -0.1400757f)
                }
            },
            InGameLocalCoordinates = new Vector2(0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Body,
            isBought = false,
            partIndex = 35,
            price = new Price
            {
                batteries = 1000U
            },
            isDefaultPart = false,
            propellerCoordinatesMenu = new Vector2(-0.9f, -13.2f),
            isUsingPropellers = false,
            jetEgnineCoordinatesInGame = new Vector2[]
            {
                new Vector2(-1.56f, -0.39f),
                new Vector2(1.58f, -0.39f)
            },
            jetEngineRotationInGame = new Vector3[]
            {
                new Vector3(90f, -90f, 0f),
                new Vector3(90f, -90f, 0f)
            },
            jetFlameSize = 0.85f,
            jetEnginesColliderPoints = new Vector2[][]
            {
                new Vector2[]
                {
                    new Vector2(-1.669479f, -0.2866516f),
                    new Vector2(-1.815521f, 0.005729675f),
                    new Vector2(-1.74168f, 0.3486671f),
                    new Vector2(-1.32906f, 0.3426628f),
                    new Vector2(-1.274609f, -0.07067871f),
                    new Vector2(-1.395981f, -0.2849846f)
                },
                new Vector2[]
                {
                    new Vector2(1.40934f, -0.2790298f),
                    new Vector2(1.283955f, -0.0206337f),
                    new Vector2(1.342186f, 0.3483238f),
                    new Vector2(1.759354f, 0.3455544f),
                    new Vector2(1.809147f, -0.04037476f),
                    new Vector2(1.699966f, -0.2886696f)
                }
            },
            imagePath = "Drones/Bodies/droneBody_35",
            propellerImageMenu = "Drones/Propellers/propellers_35",
            smallImagePath = "Drones/SmallBodies/smallBody_35"
        };
    }
}
