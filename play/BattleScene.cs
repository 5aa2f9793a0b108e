// The battle scene as the Unity editor would hold it, built in code and loaded under each
// level's name: the two leaders and their teams, a spawner a side, two lines of shelters with
// cover, the pool with the popup and a prefab for every unit's systemName, the game UI with its
// screens, the cheats panel, the camera rig and the audio.
using System.Collections.Generic;
using StandIn;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Play.Ui;

namespace Play
{
    /// <summary>
    /// Each call to Build makes a new set of objects and links them only by assigning fields, so
    /// the wiring between parts lives in this method. Nothing here looks anything up by name or by
    /// tag.
    /// </summary>
    static class BattleScene
    {
        /// <summary>
        /// Every placement for one side is an offset from one of these. The player stands at
        /// PlayerLine - 4 = -4 and his spawner at -2. The boss stands at ZombieLine + 4 = 24 and
        /// the zombie spawner at 22. Each leader is therefore behind its own shelters, which stand
        /// at z 0 and z 20.
        /// </summary>
        const float PlayerLine = 0f, ZombieLine = 20f;

        /// <summary>
        /// The assets are used here only for their audio clips.
        /// </summary>
        public static void Build(GameAssets assets)
        {
            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            manager.data = new GameObject("SaveDataContainer").AddComponent<SaveDataContainer>();
            // The two swap nodes sit on opposite flanks at x -12 and x 12, both at z 10, halfway
            // between the lines. Only swapTransform is turned, by 90 degrees about the vertical
            // axis.
            manager.swapObject = Node("swapObject", null, new Vector3(-12, 0, 10));
            manager.swapTransform = Node("swapTransform", null, new Vector3(12, 0, 10)).transform;
            manager.swapTransform.eulerAngles = new Vector3(0, 90, 0);

            // Leaders: the player behind his line, the zombie boss behind theirs.
            PlayerController player = Body("Player", null, new Vector3(0, 0, PlayerLine - 4)).AddComponent<PlayerController>();
            // The rig's anchors are children of the player, so they move with him. The pivot sits
            // 3 up and 4 behind him.
            PlayerCameraController rig = player.gameObject.AddComponent<PlayerCameraController>();
            rig.cameraPivot = Node("cameraPivot", player.transform, new Vector3(0, 3, -4)).transform;
            // The camera has no offset from the pivot, so it starts at the pivot's place. The
            // MainCamera tag is what Unity's Camera.main finds.
            GameObject camera = Node("Main Camera", rig.cameraPivot);
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            // Two further anchors are set here: close over the shoulder at (1, 2, -2) and high
            // behind at (0, 8, -8).
            rig.cameraWhenPlayerShooting = Node("cameraWhenPlayerShooting", player.transform, new Vector3(1, 2, -2)).transform;
            rig.cameraWhenPlayerDie = Node("cameraWhenPlayerDie", player.transform, new Vector3(0, 8, -8)).transform;
            // Only the boss gets a maxHealth here.
            Bot boss = Body("ZombieBoss", null, new Vector3(0, 0, ZombieLine + 4)).AddComponent<Bot>();
            boss.maxHealth = 100;
            // Each leader owns itself. BotController gives each bot it spawns the same owner, the
            // leader, so a whole side reports the same whoOwnsTheBot.
            player.whoOwnsTheBot = player;
            boss.whoOwnsTheBot = boss;

            // This one TeamController is held by the manager and passed to both spawners. Each
            // team starts with only its leader, and the spawners add and remove bots through
            // AddMember and RemoveMember. The player can go into a List<Bot> because
            // PlayerController is assignable to Bot.
            TeamController teams = manager.teamController = new GameObject("TeamController").AddComponent<TeamController>();
            teams.teamA = new Team { owner = player, members = new List<Bot> { player } };
            teams.teamB = new Team { owner = boss, members = new List<Bot> { boss } };

            // The last argument sets which way the cover faces. Player shelters get cover at +1 z,
            // toward the zombies. Zombie shelters get it at -1 z, toward the player.
            PointSet[] playerPoints = Line("PlayerLine", PlayerLine, 1);
            PointSet[] zombiePoints = Line("ZombieLine", ZombieLine, -1);

            ObjectPoolManager pool = new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
            // BotController asks the pool for a unit's systemName. Each bot prefab's object is
            // named by the systemName given here, so these four names have to stay in step with
            // the systemNames in GameAssets. Player units get the player line's shelters and
            // zombie units get the zombie line's shelters.
            pool.prefabs = new List<GameObject>
            {
                PopupPrefab(),
                BotPrefab<BotCharacter>("Gunner", WeaponType.Rifle, playerPoints),
                BotPrefab<BazookaBot>("Bazooka", WeaponType.Bazooka, playerPoints),
                BotPrefab<BotCharacter>("Zombie", WeaponType.Pistol, zombiePoints),
                BotPrefab<BotCharacter>("ZombieBrute", WeaponType.Shotgun, zombiePoints),
            };
            // With the numbers above, the spawners stand at z -2 and z 22, between each leader and
            // its line.
            Spawner("PlayerSpawner", PlayerLine - 2, teams, player, true);
            Spawner("ZombieSpawner", ZombieLine + 2, teams, boss, false);

            GameObject ground = Node("Ground", null);
            ground.AddComponent<MeshRenderer>();
            ground.AddComponent<ScrollTexture>();

            // The same AudioManager layout is built in MenuScene, and both scenes take the clips
            // array of the one GameAssets that Program passes to each.
            AudioManager audio = new GameObject("AudioManager").AddComponent<AudioManager>();
            audio.source = Add<AudioSource>("source", audio.transform);
            audio.source2 = Add<AudioSource>("source2", audio.transform);
            audio.clips = assets.clips;

            // The game UI: GameUI stays active while gameUICanvas is hidden on a loss.
            GameUI ui = manager.gameUI = Add<GameUI>("Canvas", null);
            ui.gameUICanvas = Node("gameUICanvas", ui.transform);
            ui.teamALeaderHealthSlider = HealthSlider("teamALeaderHealthSlider", ui.gameUICanvas.transform);
            // The pain image starts inactive and fully transparent (alpha 0) under the leader's
            // health slider.
            Image pain = Image("Painimage", ui.teamALeaderHealthSlider.transform, false);
            pain.color = new Color(1, 0, 0, 0);
            ui.teamBLeaderHealthSlider = HealthSlider("teamBLeaderHealthSlider", ui.gameUICanvas.transform);
            ui.pauseButton = Button("pauseButton", ui.gameUICanvas.transform);
            ui.opponentName = Label("opponentName", ui.gameUICanvas.transform);

            WinScreen win = ui.winScreen = Add<WinScreen>("winScreen", ui.transform);
            // Each screen object stays active, and only its panel starts hidden; the lose and
            // pause panels are built the same way.
            win.panel = Node("panel", win.transform, false);
            win.rewardText = Label("rewardText", win.panel.transform);
            win.nextButton = Button("nextButton", win.panel.transform);
            LoseScreen lose = ui.loseScreen = Add<LoseScreen>("loseScreen", ui.transform);
            lose.panel = Node("panel", lose.transform, false);
            // The title is kept in no field, so its text is fixed here.
            Label("title", lose.panel.transform, "YOU LOST");
            lose.restartButton = Button("restartButton", lose.panel.transform);
            lose.menuButton = Button("menuButton", lose.panel.transform);
            PauseScreen pause = ui.pauseScreen = Add<PauseScreen>("pauseScreen", ui.transform);
            pause.panel = Node("panel", pause.transform, false);
            pause.resumeButton = Button("resumeButton", pause.panel.transform);
            pause.restartButton = Button("restartButton", pause.panel.transform);
            pause.menuButton = Button("menuButton", pause.panel.transform);

            GameCheats cheats = Add<GameCheats>("GameCheats", ui.transform);
            cheats.getGoldButton = Button("getGoldButton", cheats.transform);
            cheats.refillHealth = Button("refillHealth", cheats.transform);
            cheats.clearAllData = Button("clearAllData", cheats.transform);
        }

        // An object with a box collider a bot tall, on the default layer so shots find it.
        static GameObject Body(string name, Transform parent, Vector3 position)
        {
            GameObject go = Node(name, parent, position);
            // A center of (0, 1, 0) with a height of 2 spans y 0 to 2, so the box stands on the
            // object's feet rather than straddling the ground.
            Collider box = go.AddComponent<Collider>();
            box.center = new Vector3(0, 1, 0);
            box.size = new Vector3(1, 2, 1);
            return go;
        }

        /// <summary>
        /// Every slider starts full at 1, with a "Fill Area" child under it.
        /// </summary>
        static Slider HealthSlider(string name, Transform parent)
        {
            Slider slider = Add<Slider>(name, parent);
            Node("Fill Area", slider.transform);
            slider.gameObject.AddComponent<SliderKostil>();
            slider.value = 1f;
            return slider;
        }

        /// <summary>
        /// Four shelters across a line, each with cover on the side that faces the enemy.
        /// </summary>
        static PointSet[] Line(string name, float z, int towardEnemy)
        {
            // The loop places the shelters at x = -9 + 6 * i. For i = 0..3 that gives -9, -3, 3
            // and 9: four shelters 6 apart and centred on x 0. Their objects are named PointSet1
            // to PointSet4.
            Transform line = Node(name, null, new Vector3(0, 0, z)).transform;
            var points = new PointSet[4];
            for (int i = 0; i < points.Length; i++)
            {
                PointSet set = points[i] = Add<PointSet>("PointSet" + (i + 1), line);
                set.transform.localPosition = new Vector3(-9 + 6 * i, 0, 0);
                set.shelterPoint = Node("shelterPoint", set.transform).transform;
                // The side points lie 2 to the left and right of each shelter.
                set.leftPoint = Node("leftPoint", set.transform, new Vector3(-2, 0, 0)).transform;
                set.rightPoint = Node("rightPoint", set.transform, new Vector3(2, 0, 0)).transform;
                Collider cover = Node("cover", set.transform, new Vector3(0, 0, towardEnemy)).AddComponent<Collider>();
                // A center of 1.25 with a height of 2.5 spans y 0 to 2.5, half a unit above the
                // 2-high body box. The box is only 0.4 deep.
                cover.center = new Vector3(0, 1.25f, 0);
                cover.size = new Vector3(1.5f, 2.5f, 0.4f);
            }
            return points;
        }

        static void Spawner(string name, float z, TeamController teams, Bot leader, bool playerBot)
        {
            // The spawner has no parent, so the position set here is a world position.
            BotController spawner = Add<BotController>(name, null);
            spawner.transform.position = new Vector3(0, 0, z);
            spawner.teamController = teams;
            spawner.leader = leader;
            spawner.playerBot = playerBot;
            spawner.maxBots = 3;
        }

        static GameObject PopupPrefab()
        {
            InGamePopup popup = Add<InGamePopup>("Popup", null);
            // The popup's TTL and speed are set here.
            popup.TTL = 1.5f;
            popup.speed = 1f;
            popup.text = Add<TextMesh>("text", popup.transform);
            popup.text.gameObject.AddComponent<MeshRenderer>();
            Host.MakePrefab(popup.gameObject);
            return popup.gameObject;
        }

        /// <summary>
        /// The prefab is built at the origin, since the spawner moves each bot it takes from the
        /// pool.
        /// </summary>
        static GameObject BotPrefab<T>(string systemName, WeaponType weaponType, PointSet[] points) where T : BotCharacter
        {
            GameObject go = Body(systemName, null, Vector3.zero);
            T bot = go.AddComponent<T>();
            go.AddComponent<NavMeshAgent>();
            bot.pointsToMoveTo = points;
            bot.retreatTimer = 30f;
            bot.characterAnimator = Add<Animator>("character", go.transform);
            bot.weaponAnimator = Add<Animator>("weapons", go.transform);
            // The weapon object is named after its WeaponType and hangs under the weapon
            // animator's object.
            Weapon weapon = Add<Weapon>(weaponType.ToString(), bot.weaponAnimator.transform);
            weapon.type = weaponType;
            // Base and current values start equal. A Bazooka gets 30 damage and a 3-second shoot
            // time; every other type, for example the Rifle, gets 10 and 1.
            weapon.baseDamage = weapon.damage = weaponType == WeaponType.Bazooka ? 30f : 10f;
            weapon.baseShootTime = weapon.shootTime = weaponType == WeaponType.Bazooka ? 3f : 1f;
            weapon.gameObject.AddComponent<SkinnedMeshRenderer>();
            // The muzzle sits 1.4 up and 0.4 forward of the weapon.
            weapon.muzzle = Node("muzzle", weapon.transform, new Vector3(0, 1.4f, 0.4f)).transform;
            Host.MakePrefab(go);
            return go;
        }
    }
}
