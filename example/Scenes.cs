using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using MalbersAnimations;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Velnotia.CrossPromo;

namespace Example
{
    /// <summary>
    /// Builds each scene as the Unity scene holds it: objects, components, the inspector's values
    /// and the buttons' wiring; placeholder clips and sprites stand in for the art.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// The pet of GameScene and OutDoor, as picked in the game's pet menu.
        /// </summary>
        public static PlayerAniController.PlayerType PetType;
        public static string PromoServer = "http://127.0.0.1:8000/";

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "GameScene":
                case "OutDoor":
                    Pet(scene == "OutDoor");
                    break;
                case "CatOutDoor":
                    CatOutDoor();
                    break;
                case "PuzzleMenu":
                    PuzzleMenu();
                    break;
                case "PuzzleGame":
                    PuzzleGame();
                    break;
                default:
                    throw new ArgumentException("no scene " + scene);
            }
            Add<MobileAdsManager>(Obj("AdsManager"));
        }

        static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent == null ? null : parent.transform);
            go.transform.localPosition = new Vector3(x, y, z);
            go.SetActive(active);
            return go;
        }

        static T Add<T>(GameObject go) where T : Component, new()
        {
            return go.AddComponent<T>();
        }

        static Collider Box(GameObject go, string layer, float sx, float sy, float sz)
        {
            go.layer = LayerMask.NameToLayer(layer);
            Collider c = Add<Collider>(go);
            c.size = new Vector3(sx, sy, sz);
            return c;
        }

        static AudioClip Clip(string name, float length = 1)
        {
            return AudioClip.Create(name, length);
        }

        static Sprite Pic(string name)
        {
            return new Sprite { name = name };
        }

        static AudioSource Audio(GameObject go, AudioClip clip = null)
        {
            AudioSource source = Add<AudioSource>(go);
            source.clip = clip;
            return source;
        }

        static RuntimeAnimatorController Controller(string name)
        {
            return new RuntimeAnimatorController { name = name };
        }

        static void SetPrivate(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        static void Camera(float x, float y, float z, float pitch)
        {
            GameObject cam = Obj("Main Camera", null, x, y, z);
            cam.tag = "MainCamera";
            cam.transform.localEulerAngles = new Vector3(pitch, 0, 0);
            Add<UnityEngine.Camera>(cam);
        }

        /// <summary>
        /// The talking pet in the living room, or outdoors on a ground that takes taps.
        /// </summary>
        static void Pet(bool outdoors)
        {
            Camera(0, 4, -7, 20);
            Resources.Add("Animals Canine", Controller("Animals Canine"));
            Resources.Add("PlayerAnimator", Controller("PlayerAnimator"));
            if (outdoors)
            {
                Box(Obj("Ground", null, 0, -0.1f, 0), "MoveLand", 60, 0.2f, 60);
            }
            else
            {
                Box(Obj("Wall", null, 0, 1.5f, 4), "Default", 8, 3, 0.5f).tag = "Wall";
            }
            Obj("PlayerPos");
            Add<ParticleSystem>(Obj("ClickCircle"));

            GameObject pet = Obj("Player");
            Animator animator = Add<Animator>(pet);
            animator.runtimeAnimatorController = Controller("PlayerAnimator");
            animator.behaviours.Add(new RandomAnimBehavior { Range = 3 });
            Add<RepeatStateMachine>(pet);
            Rigidbody body = Add<Rigidbody>(pet);
            body.constraints = RigidbodyConstraints.FreezeAll;
            Add<NavMeshAgent>(pet).speed = 2;
            CharacterController chara = Add<CharacterController>(pet);
            chara.size = new Vector3(0.8f, 0.2f, 1.2f);
            Animal animal = Add<Animal>(pet);
            animal.enabled = false;
            if (PetType == PlayerAniController.PlayerType.Tiger)
            {
                Add<ChangeMaterials>(pet);
            }
            AudioSource voice = Audio(pet);
            PlayerAniController control = Add<PlayerAniController>(pet);
            control.CurrentPlayerType = PetType;
            control.CurrentScene = outdoors ? PlayerAniController.SceneType.OutDoor : PlayerAniController.SceneType.LivingRoom;
            control.BigActions = Enumerable.Range(1, 5).Select(i => Clip("action" + i, 2)).ToArray();
            control.TouchActions = new[] { "touchHead", "touchBelly", "touchFeet1", "touchFeet2", "turnLeft", "turnRight", "enter" }.Select(n => Clip(n, 1.5f)).ToArray();
            control.AudioSet = voice;
            control.BlendShapes = Add<SkinnedMeshRenderer>(pet);
            control.PlayerPos = GameObject.Find("PlayerPos").transform;
            control.playerRigidbody = body;
            control.animalScript = animal;
            control.playerMove = Add<PlayerMove>(pet);
            PlayerMoveController mover = Add<PlayerMoveController>(pet);
            mover.MoveSpeed = 2;
            mover.catAudioSource = voice;
            mover.JumpClip = Clip("jump");
            Box(Obj("Head", pet, 0, 1.2f, 0.6f), "PlayerAni", 0.6f, 0.6f, 0.6f);
            Box(Obj("Belly", pet, 0, 0.6f, 0), "PlayerAni", 0.8f, 0.4f, 0.8f);
            Box(Obj("LeftFeet", pet, -0.5f, 0.15f, 0.5f), "PlayerAni", 0.3f, 0.3f, 0.3f);
            Box(Obj("RightFeet", pet, 0.5f, 0.15f, 0.5f), "PlayerAni", 0.3f, 0.3f, 0.3f);
            Obj("CameraTarget", pet, 0, 1.6f, 0);

            Add<MovePrologue>(Obj("Companion", Obj("CompanionRoot", null, 1.5f, 0, 0.5f))).playerControl = control;
            Props(control);
            FetchGame(pet);
            GameObject main = ExploreUI(pet, voice);
            Coupling(main);
            Promo();
        }

        static void Props(PlayerAniController control)
        {
            GameObject cameraSpot = Obj("CameraSpot", null, 2, 2, -3);
            cameraSpot.transform.localEulerAngles = new Vector3(10, -20, 0);

            GameObject boneProp = Obj("BoneProp", null, 0.8f, 0, 0.8f);
            MoveItems2 bone = Add<MoveItems2>(boneProp);
            bone.playerControl = control;
            bone.ChildItem = Obj("Bone", boneProp, 0, 0, 0, false);
            bone.ChildAni = Add<Animator>(bone.ChildItem);
            bone.CurrentAniType = 2;
            bone.MoveTime = 6;
            bone.Clips = new[] { Clip("boneCrunch"), Clip("boneBark") };
            bone.ClipTime = new[] { 0.5f, 1.5f };
            bone.IsCameraMove = true;
            bone.Movetarget = cameraSpot.transform;
            bone.DelayTime = 0.5f;
            bone.MoveCameraTime = 1;
            bone.DelayBackTime = 2;

            GameObject hatProp = Obj("HatProp", null, -3, 0, 0);
            MoveItems3 hat = Add<MoveItems3>(hatProp);
            hat.playerControl = control;
            hat.ChildItem = Obj("Hat", hatProp, 0, 1.5f, 0, false);
            hat.ChildAni = Add<Animator>(hat.ChildItem);
            hat.CurrentAniType = 3;
            hat.DelayStart = 0.5f;
            hat.SetItemPos = true;
            hat.MoveTime = 4;
            hat.Clips = new[] { Clip("hatPop") };
            hat.ClipTime = new[] { 0.2f };
        }

        /// <summary>
        /// The ball flies by Translate in its own space, so it stands turned round (yaw 180).
        /// </summary>
        static void FetchGame(GameObject pet)
        {
            GameObject game = Obj("BallGame");
            MoveItemBall ball = Add<MoveItemBall>(game);
            ball.PlayerPos = GameObject.Find("PlayerPos").transform;
            ball.Player = pet.transform;
            ball.TargetPlayerPos = Obj("DogField", null, 2.5f, 0, 8).transform;
            GameObject ballObject = Obj("Ball", null, 2.5f, 1, 1, false);
            ballObject.tag = "ball";
            ballObject.transform.localEulerAngles = new Vector3(0, 180, 0);
            Box(ballObject, "Player", 0.5f, 0.5f, 0.5f);
            ball.Ball = ballObject.transform;
            ball.BallRotate = Add<TweenRotation>(ballObject);
            ball.BallPos = Obj("BallPos", null, 2.5f, 1, 1).transform;
            ball.BallEndPos = Obj("BallEndPos", null, 2.5f, 1, 8).transform;
            ball.Color1 = new Color(0, 1, 0);
            ball.Color2 = new Color(1, 1, 0);
            ball.Color3 = new Color(1, 0, 0);
            ball.Circle = Obj("Circle", null, 2.5f, 0, 1, false);
            ball.CircleRender = Add<MeshRenderer>(ball.Circle);
            ball.BounceAudio = Clip("bounce", 0.3f);
            ball.DogAudio1 = Clip("dogBark");
            ball.DogAudio2 = Clip("dogHappy");
            ball.OffetX = 0.5f;

            GameObject items = Obj("ItemPanel");
            Button ballButton = Add<Button>(Obj("BallButton", items));
            ballButton.onClick.AddListener(ball.StartMove);
            ballButton.onClick.AddListener(() => items.SetActive(false));
            Add<MoveItemDog>(game).ItemButtons = new[] { items };
        }

        static GameObject Button(string name, GameObject parent, bool active = true)
        {
            GameObject go = Obj(name, parent, 0, 0, 0, active);
            Add<UIButton>(go);
            return go;
        }

        static PanelAnim Panel(string name)
        {
            return Add<PanelAnim>(Obj(name, null, 0, 0, 0, false));
        }

        static GameObject ExploreUI(GameObject pet, AudioSource voice)
        {
            GameObject main = Obj("MainPanel");
            // An NGUI widget in front of the camera, at the screen's upper left.
            Box(Button("ActionButton1", main), "UI", 1, 1, 0.1f).transform.position = new Vector3(-5, 6, -6);
            GameObject controls = Obj("InControlPanel", null, 0, 0, 0, false);

            PlayerExploreUI ui = Add<PlayerExploreUI>(Obj("ExploreUI"));
            ui.MainPanel = main;
            ui.InControlPanel = controls;
            ui.InControl = Obj("InControl", null, 0, 0, 0, false);
            ui.VideoPanel = Panel("VideoPanel");
            ui.UnlockCharacterPanel = Panel("UnlockCharacterPanel");
            ui.UnlockSkinPanel = Panel("UnlockSkinPanel");
            ui.UnlockClothPanel = Panel("UnlockClothPanel");
            ui.jumpBtn = Button("JumpButton", controls);
            ui.sitBtn = Button("SitButton", controls, false);
            ui.giftBtn = Button("GiftButton", controls, false);
            ui.videoBtn = Button("VideoButton", controls, false);
            ui.carBtn = Button("CarButton", controls, false);
            ui.speakerBtn = Button("SpeakerButton", controls, false);
            GameObject speed = Button("SpeedButton", controls);
            ui.speedBtn = speed.GetComponent<UIButton>();
            ui.speedBtn.normalSprite = "ButtonSpeed1";
            ui.speedBtnSprite = Add<UISprite>(speed);
            ui.speedBtnSprite.spriteName = "ButtonSpeed1";
            ui.eatButton = Button("EatButton", controls, false);
            ui.envirSource = new[] { Audio(Obj("Birds"), Clip("birds", 30)), Audio(Obj("Wind"), Clip("wind", 30)) };
            ui.playerAnim = pet.GetComponent<Animator>();
            ui.playerRigidbody = pet.GetComponent<Rigidbody>();
            ui.isTiger = PetType == PlayerAniController.PlayerType.Tiger;

            GameObject box = Obj("RewardBox");
            ItemAction reward = Add<ItemAction>(box);
            reward.Box = Obj("Box", box, 0, 0, 0, false);
            reward.BoxAni = Add<Animator>(reward.Box);
            pet.GetComponent<PlayerMoveController>().itemAction = reward;
            return main;
        }

        /// <summary>
        /// The cat pairing panels: cats 0 to 11 and the kittens 12 to 15 that pairing gives.
        /// </summary>
        static void Coupling(GameObject main)
        {
            AnimalCoupling coupling = Add<AnimalCoupling>(Obj("CatCoupling"));
            coupling.mainPanel = main;
            GameObject panel = Obj("CatCouplingPanel", null, 0, 0, 0, false);
            coupling.catCouplingPanel = panel;
            coupling.couplingCats = new[] { Add<UISprite>(Obj("Slot0", panel, 0, 0, 0, false)), Add<UISprite>(Obj("Slot1", panel, 0, 0, 0, false)) };
            coupling.cancelCatButton = new[] { Button("Cancel0", panel), Button("Cancel1", panel) };
            GameObject grid = Obj("CouplingGrid", panel);
            coupling.couplingGrid = Add<UIGrid>(grid);
            coupling.catsItem = Enumerable.Range(0, 16).Select(i => Button("CatItem" + i, grid)).ToArray();
            coupling.couplingLove = coupling.catsItem.Select(item => Obj("Love" + item.name.Substring(7), item, 0, 0, 0, false)).ToArray();
            coupling.couplingButton = Button("CouplingButton", panel, false);
            coupling.sureCouplingPanel = Obj("SureCouplingPanel", panel, 0, 0, 0, false);
            coupling.couplingPanel = Obj("CouplingPanel", panel, 0, 0, 0, false);
            coupling.progressBar = Add<UIProgressBar>(Obj("ProgressBar", coupling.couplingPanel));
            coupling.downPanel = Obj("DownPanel", panel);
            GameObject born = Obj("KittenBornPanel", null, 0, 0, 0, false);
            coupling.KittenBornPanel = born;
            coupling.bornCats = new[] { Add<UISprite>(Obj("BornCat0", born)), Add<UISprite>(Obj("BornCat1", born)) };
            coupling.bornKitten = Add<UISprite>(Obj("BornKitten", born));
            coupling.TimeCrunchPanel = Obj("TimeCrunchPanel", null, 0, 0, 0, false);
            coupling.VideoPanel = GameObject.Find("ExploreUI").GetComponent<PlayerExploreUI>().VideoPanel.gameObject;
            GameObject select = Obj("SelectGrid", main);
            coupling.selectGrid = Add<UIGrid>(select);
            coupling.Kittens = Enumerable.Range(12, 4).Select(i =>
            {
                DogStoreItem item = Add<DogStoreItem>(Obj("Kitten" + i, select, 0, 0, 0, PlayerPrefs.GetInt("StateDog_" + i, 0) == 1));
                item.index = i;
                return item;
            }).ToArray();
        }

        static void Promo()
        {
            GameObject promo = Obj("CrossPromo");
            CrossPromoController controller = Add<CrossPromoController>(promo);
            controller.DescriptorUrl = PromoServer + "adsFull.json";
            controller.ImageUrl = PromoServer + "image/";
            SetPrivate(controller, "hours", 2);
            GameObject window = Obj("PromoWindow", promo, 0, 0, 0, false);
            controller.PromoWindow = window;
            controller.PromoImage = Add<Image>(Obj("PromoImage", window));
            controller.PlayBtn = Add<Button>(Obj("PlayBtn", window));
            controller.OkBtn = Add<Button>(Obj("OkBtn", window));
            controller.PromoButton = Obj("PromoButton", promo, 0, 0, 0, false);
        }

        /// <summary>
        /// The outdoor cat scene; the cats are prefabs "OutDoor/Cat0" and "OutDoor/Cat1".
        /// </summary>
        static void CatOutDoor()
        {
            Camera(0, 3, -6, 20);
            for (int i = 0; i < 2; i++)
            {
                GameObject cat = Obj("Cat" + i);
                CharacterController chara = Add<CharacterController>(cat);
                chara.size = new Vector3(0.5f, 0.5f, 0.8f);
                Add<Animator>(cat);
                CatMoveController mover = Add<CatMoveController>(cat);
                mover.MoveSpeed = 2 + i;
                mover.JumpSpeed = 5;
                mover.catAudioSource = Audio(cat);
                mover.JumpClip = Clip("catJump");
                Obj("CameraFollow", cat, 0, 0.5f, 0);
                Resources.Add("OutDoor/Cat" + i, cat);
            }
            CatOutDoorUI ui = Add<CatOutDoorUI>(Obj("CatOutDoorUI"));
            ui.ballAudio = Audio(Obj("BallAudio"), Clip("ballHit", 0.5f));
            ui.cameraDriven = Add<CinemachineStateDrivenCamera>(Obj("CM StateDrivenCamera"));

            string[] props = { "pen", "LightMove", "Stand_B", "Col_Table", "Basket" };
            for (int i = 0; i < props.Length; i++)
            {
                GameObject prop = Obj(props[i], null, -4 + 2 * i, 0.25f, 3);
                prop.tag = "MoveProps";
                Box(prop, "Default", 0.5f, 0.5f, 0.5f);
                Add<Rigidbody>(prop);
                if (props[i] == "Stand_B")
                {
                    Audio(prop, Clip("standKnock"));
                }
            }
            GameObject vase = Obj("Vase_Glass", null, 0, 0.25f, -3);
            vase.tag = "MoveProps";
            Box(vase, "Default", 0.5f, 0.5f, 0.5f);
            Add<Rigidbody>(vase).isKinematic = true;
            Audio(vase, Clip("glassBreak"));
            Add<FracturedObject>(Obj("Vase_Glass_Chunks", vase));
        }

        static void PuzzleMenu()
        {
            Camera(0, 0, -10, 0);
            UIDragMenu menu = Add<UIDragMenu>(Obj("UIDragMenu"));
            menu.SettingPanel = Obj("SettingPanel", null, 0, 0, 0, false);
            menu.MusicSlider = Add<Slider>(Obj("MusicSlider", menu.SettingPanel));
            menu.SoundSlider = Add<Slider>(Obj("SoundSlider", menu.SettingPanel));
            menu.MusicSlider.onValueChanged.AddListener(menu.OnMusicValueChanged);
            menu.SoundSlider.onValueChanged.AddListener(menu.OnSoundValueChanged);
            menu.MusicAudio = Audio(Obj("Music"), Clip("menuMusic", 60));
            menu.SoundAudio = Audio(Obj("Sound"));
            menu.ClickClip = Clip("click", 0.2f);
            menu.MusicButton = Add<Image>(Obj("MusicButton"));
            menu.MusicSprites = new[] { Pic("MusicOn"), Pic("MusicOff") };
            menu.SoundButton = Add<Image>(Obj("SoundButton"));
            menu.SoundSprites = new[] { Pic("SoundOn"), Pic("SoundOff") };
        }

        static void PuzzleGame()
        {
            Camera(0, 0, -10, 0);
            UIPuzzleGame game = Add<UIPuzzleGame>(Obj("UIPuzzleGame"));
            game.PausePanel = Obj("PausePanel", null, 0, 0, 0, false);
            game.FailedPanel = Obj("FailedPanel", null, 0, 0, 0, false);
            game.SuccessPanel = Obj("SuccessPanel", null, 0, 0, 0, false);
            game.PeekPanel = Obj("PeekPanel", null, 0, 0, 0, false);
            game.FireWorks = Obj("FireWorks", null, 0, 0, 0, false);
            game.GameNameText = Add<Text>(Obj("GameName", game.SuccessPanel));
            game.GameIconImage = Add<Image>(Obj("GameIcon", game.SuccessPanel));
            game.MusicSource = Audio(Obj("Music"), Clip("puzzleMusic", 60));
            game.SoundSource = Audio(Obj("Sound"));
            game.victoryClip = Clip("victory", 3);
            game.GameIcons = Enumerable.Range(0, 15).Select(i => Pic("Icon" + i)).ToArray();
        }
    }
}
