/*
 * Builds the table of sixteen drone core parts by filling the static allDroneCores array of this
 * partial DroneData class with literal data. InitDroneCores is the only method here, and the array
 * is filled only when it runs, so code that reads allDroneCores must run after it. Each entry is a
 * DronePart set by an object initializer. It has its own collider point list, while the placement,
 * scale, menu values, type and isBought flag are the same in every slot. Its index and image path
 * follow a single numbering pattern across all slots.
 */
using UnityEngine;

public static partial class DroneData{

    /// <summary>
    /// Assigning a new 16-slot array discards whatever allDroneCores held before, so any reference
    /// taken to the old array keeps the old parts. Calling this twice yields a fresh set of
    /// DronePart objects rather than updating the existing ones. Writing to an index of 16 or more
    /// would throw IndexOutOfRangeException, so the array length must grow with any added core.
    /// </summary>
    private static void InitDroneCores()
    {
        //using previous structure for parts
        allDroneCores = new DronePart[16];
        // Slot 0 sets the pattern every later slot repeats: partIndex equals the array index and
        // imagePath ends in the same number, so both must change together if an entry moves. Its
        // colliderPoints holds a single inner array of seven points spanning x from -1.19471 to
        // 1.189722 and y from about -0.273 to 0.432.
        allDroneCores[0] = new DronePart
        {
            //collider points and scale initialised like this becasue of legacy reasons.
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.189722f, -0.01557127f), new Vector2(0.6592724f, 0.2508355f), new Vector2(0.001976225f, 0.4324736f), new Vector2(-0.654716f, 0.2589927f),  new Vector2(-1.19471f, 0.01382309f), new Vector2(-1.174911f, -0.2693671f), new Vector2(1.173457f, -0.2730647f)},
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 0,
        imagePath = "Drones/Cores/droneCore_0"};
        // Slot 1 has eight points. Its top two corners near y 0.549 and 0.544 sit higher than slot
        // 0's single peak at 0.432, while the bottom edge stays near y -0.32 to -0.34.
        allDroneCores[1] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.196067f, 0.05421688f), new Vector2(0.7398155f, 0.2543814f), new Vector2(0.361085f, 0.5490209f), new Vector2(-0.3882514f, 0.5444893f), new Vector2(-0.6959068f, 0.2626287f), new Vector2(-1.19471f, 0.01382309f), new Vector2(-1.168566f, -0.3201222f), new Vector2(1.167112f, -0.3365086f)}
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 1,
        imagePath = "Drones/Cores/droneCore_1"};
        // Slot 2 repeats slot 0's seven collider points value for value, so the two cores share
        // one outline and differ here only in partIndex and imagePath. Each entry builds its own
        // arrays, so editing one list does not change the other.
        allDroneCores[2] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.189722f, -0.01557127f), new Vector2(0.6592724f, 0.2508355f), new Vector2(0.001976225f, 0.4324736f), new Vector2(-0.654716f, 0.2589927f),  new Vector2(-1.19471f, 0.01382309f), new Vector2(-1.174911f, -0.2693671f), new Vector2(1.173457f, -0.2730647f)},
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 2,
        imagePath = "Drones/Cores/droneCore_2"};
        // Slot 3 uses six points, the second fewest of the sixteen after slot 15, with a flatter
        // top whose highest point is about y 0.232.
        allDroneCores[3] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.189722f, -0.01557127f), new Vector2(0.4564179f, 0.2179398f), new Vector2(-0.4463779f, 0.2315799f), new Vector2(-1.19471f, 0.01382309f),  new Vector2(-1.174911f, -0.2693671f), new Vector2(1.173457f, -0.2730647f)}
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 3,
        imagePath = "Drones/Cores/droneCore_3"};
        // Slot 4 has eight points and is the first with a point near the bottom middle, at
        // (0.0159767, -0.5382677), so its lower edge is not a single straight line between the two
        // bottom corners.
        allDroneCores[4] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.222279f, 0.2253473f), new Vector2(0.6592724f, 0.2508355f), new Vector2(0.001976225f, 0.4845639f), new Vector2(-0.4740238f, 0.3099402f), new Vector2(-1.201222f, 0.2352072f), new Vector2(-1.181422f, -0.360526f), new Vector2(0.0159767f, -0.5382677f), new Vector2(1.192991f, -0.3512005f)} 
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 4,
        imagePath = "Drones/Cores/droneCore_4"};
        // Slot 5 widens to about x 1.30 on the right and -1.33 on the left and drops to about y
        // -0.51. The in-game offset, scale and menu coordinates stay identical to every other
        // slot, so only the point list sets its shape.
        allDroneCores[5] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.301821f, -0.06172922f), new Vector2(0.9955671f, 0.3233705f), new Vector2(0.02835327f, 0.5577598f), new Vector2(-1.063546f, 0.2853692f), new Vector2(-1.326595f, -0.1114633f), new Vector2(-1.043031f, -0.4935649f), new Vector2(1.081138f, -0.5104489f)  }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 5,
        imagePath = "Drones/Cores/droneCore_5"};
        // Slot 6 has nine points, including two lower corners at (-0.847647, -0.4568153) and
        // (0.8288649, -0.4736358) before closing back to (1.173457, -0.2730647).
        allDroneCores[6] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.196644f, 0.254333f), new Vector2(0.6385115f, 0.1747092f), new Vector2(0.02965927f, 0.5501244f), new Vector2(-0.7170015f, 0.1482632f), new Vector2(-1.180869f, 0.2560457f), new Vector2(-1.174911f, -0.2693671f), new Vector2(-0.847647f, -0.4568153f), new Vector2(0.8288649f, -0.4736358f), new Vector2(1.173457f, -0.2730647f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 6,
        imagePath = "Drones/Cores/droneCore_6"};
        // Slot 7 has seven points, and its last two, (-0.8203295, -0.5123191) and (0.7203844,
        // -0.5094515), are reused exactly as the final pair in slot 13.
        allDroneCores[7] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.294783f, -0.1731634f), new Vector2(1.079517f, 0.237702f), new Vector2(0.02824201f, 0.4850043f), new Vector2(-1.061826f, 0.2852586f), new Vector2(-1.319469f, -0.1503348f), new Vector2(-0.8203295f, -0.5123191f), new Vector2(0.7203844f, -0.5094515f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 7,
        imagePath = "Drones/Cores/droneCore_7"};
        // Slot 8 is one of three eleven-point lists, with slots 9 and 13. Points such as
        // (1.300547, 0.5749213) and (-1.261515, 0.603766) lie above their neighbours, giving
        // notches on each side, and its peak at y 0.639338 is the highest of all sixteen lists.
        allDroneCores[8] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.362107f, 0.1016511f), new Vector2(1.118419f, 0.3035718f), new Vector2(1.300547f, 0.5749213f), new Vector2(0.9787745f, 0.4603029f), new Vector2(0.02955596f, 0.639338f), new Vector2(-0.9565645f, 0.4909039f), new Vector2(-1.261515f, 0.603766f), new Vector2(-1.14744f, 0.3096501f), new Vector2(-1.353304f, -0.02754927f), new Vector2(-1.023211f, -0.4486468f), new Vector2(1.138981f, -0.4592406f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 8,
        imagePath = "Drones/Cores/droneCore_8"};
        // Slot 9 also has eleven points, starting low at (1.214626, -0.3189008) and rising to
        // (1.375712, 0.2856096) rather than starting near mid-height like most slots.
        allDroneCores[9] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.214626f, -0.3189008f), new Vector2(1.375712f, 0.2856096f), new Vector2(1.121688f, 0.1058062f), new Vector2(0.8652422f, 0.4145198f), new Vector2(0.03450447f, 0.5358948f), new Vector2(-0.8130471f, 0.4183531f), new Vector2(-1.053961f, 0.1879321f), new Vector2(-1.326757f, 0.2795922f), new Vector2(-1.219797f, -0.313939f), new Vector2(-0.4997068f, -0.5268918f), new Vector2(0.5017757f, -0.5094515f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 9,
        imagePath = "Drones/Cores/droneCore_9"};
        // Slot 10 has seven points and reaches x -1.369238 on the left, wider than any earlier
        // slot, with its bottom edge near y -0.54.
        allDroneCores[10] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.356994f, 0.06324583f), new Vector2(0.6315841f, 0.4616685f), new Vector2(0.02202193f, 0.6094297f), new Vector2(-0.7445415f, 0.4096853f), new Vector2(-1.369238f, 0.05496873f), new Vector2(-1.193606f, -0.5434262f), new Vector2(1.249194f, -0.5405572f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 10,
        imagePath = "Drones/Cores/droneCore_10"};
        // Slot 11 keeps seven points, with a top peak at (0.001894103, 0.6233295), second highest
        // among the sixteen lists after slot 8.
        allDroneCores[11] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.347478f, 0.1561854f), new Vector2(0.7633421f, 0.5407043f), new Vector2(0.001894103f, 0.6233295f), new Vector2(-0.7851734f, 0.5421533f), new Vector2(-1.339229f, 0.172427f), new Vector2(-1.156264f, -0.4925596f), new Vector2(1.168299f, -0.469931f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 11,
        imagePath = "Drones/Cores/droneCore_11"};
        // Slot 12 has eight points and closes at a bottom-middle point (0.01938078, -0.5231963),
        // so its list ends below the centre rather than at a right corner.
        allDroneCores[12] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.198565f, -0.358722f), new Vector2(1.278822f, -0.02345509f), new Vector2(0.9080994f, 0.304132f), new Vector2(0.02137025f, 0.5880913f), new Vector2(-0.9381189f, 0.264642f), new Vector2(-1.230126f, -0.01975431f), new Vector2(-1.198321f, -0.3542503f), new Vector2(0.01938078f, -0.5231963f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 12,
        imagePath = "Drones/Cores/droneCore_12"};
        // Slot 13 is the third eleven-point list. Its top edge alternates between higher corners
        // near y 0.55 and lower points near 0.43 to 0.46 around the peak at (0.0199212,
        // 0.5822315).
        allDroneCores[13] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.204183f, -0.4236619f), new Vector2(1.205966f, 0.01716084f), new Vector2(0.870159f, 0.5549113f), new Vector2(0.3512807f, 0.42696f), new Vector2(0.0199212f, 0.5822315f), new Vector2(-0.3206863f, 0.4596287f), new Vector2(-0.871502f, 0.5580584f), new Vector2(-1.217961f, -0.01076327f), new Vector2(-1.215898f, -0.3745503f), new Vector2(-0.8203295f, -0.5123191f), new Vector2(0.7203844f, -0.5094515f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 13,
        imagePath = "Drones/Cores/droneCore_13"};
        // Slot 14 has eight points and, like slot 12, ends at a bottom-middle point, here
        // (0.01760059, -0.4515781).
        allDroneCores[14] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.220372f, -0.2889156f), new Vector2(1.254842f, -0.05239646f), new Vector2(0.9720326f, 0.3617234f), new Vector2(-0.02541277f, 0.5877681f), new Vector2(-0.9212706f, 0.4092799f), new Vector2(-1.261592f, -0.01804564f), new Vector2(-1.262397f, -0.3270626f), new Vector2(0.01760059f, -0.4515781f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 14,
        imagePath = "Drones/Cores/droneCore_14"};
        // Slot 15 has only five points, the fewest of all, and reaches furthest left at x
        // -1.394992. The array's sixteen slots end here, so a new core needs a larger array size
        // in InitDroneCores as well as a new assignment.
        allDroneCores[15] = new DronePart
        {
            colliderPoints = new Vector2[][]
            {
                new Vector2[] { new Vector2(1.347025f, -0.292574f), new Vector2(1.079517f, 0.08097755f), new Vector2(0.03570451f, 0.6118774f), new Vector2(-1.088113f, 0.07356008f), new Vector2(-1.394992f, -0.2884256f) }
            },
            InGameLocalCoordinates = new Vector2(0.0f, -0.42f),
            InGameLocalScale = new Vector2(1.8f, 1.8f),
            menuCoordinates = new Vector2(-0.9f, -13.2f),
            type = DronePartType.Core,
            isBought = true,
            partIndex = 15,
        imagePath = "Drones/Cores/droneCore_15"};
    }
}
