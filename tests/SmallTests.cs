/*
 * Runs scene scripts inside the engine harness. Each test builds objects with Obj, Make or Add and
 * advances time, one frame with Engine.Step or a span in seconds with Engine.Run. It then checks
 * transforms, components, PlayerPrefs, the time scale and the GUI.Drawn list, and most tests end
 * with NoScriptErrors. Many expected values come from the frame rate: one frame lasts 0.02 s
 * unless the time scale changes it. The first-mission test reads a single object's state at set
 * moments to pin down when each step of the sequence happens.
 */
using System.Linq;
using System.Reflection;
using BeautifyEffect;
using Chronos;
using DigitalRuby.PyroParticles;
using net.evtanex.AutoQualityChooser;
using net.evtanex.Singleton;
using UnityEngine;
using Xunit;

/// <summary>The first mission's scene: the push, slow motion, fade and camera switch, its end and its dummy.</summary>
public class FirstMissionTests : EngineTest
{
    [Fact]
    public void CarIsPushedThenTimeSlowsFadesSwitchesCameraAndComesBack()
    {
        // carInGame is set before the mission starts so the test can see it stay at 2 until the
        // end and then drop to 0.
        PlayerPrefs.SetInt("carInGame", 2);
        var slowMo = Obj("au_first_mission_test(Clone)", null, typeof(AudioSource)).GetComponent<AudioSource>();
        Obj("Timekeeper", null, typeof(GlobalClock));
        var m = Make<AddForceFirstMission>();
        var body = m.gameObject.AddComponent<Rigidbody>();
        m.swearing_canvas.SetActive(false);
        m.Camera2.SetActive(false);
        m.gameObject.SetActive(true);
        Assert.Equal(2f, body.velocity.z, 3);
        // Single throws unless exactly one draw uses the fade texture, so each call also checks
        // that the fade quad is drawn once.
        float Fade() => GUI.Drawn.Single(d => d.texture == m.fadeOutTexture).color.a;

        // At 0.8 s the slow-motion sound already plays while the time scale is still 1.
        Engine.Run(0.8f);
        Assert.True(slowMo.isPlaying);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(m.swearing_canvas.activeSelf);

        Engine.Run(0.22f); // 1.02 s
        Assert.Equal(0.05f, Time.timeScale);
        Assert.True(m.swearing_canvas.activeSelf);
        Assert.Equal(0f, Fade());

        Engine.Run(0.16f); // 1.18 s: fading out
        Assert.True(Fade() > 0.5f);
        Assert.True(m.Camera1.activeSelf);

        // The switch lands between 1.18 s and 1.22 s: the fade is cleared, Camera2 replaces
        // Camera1 and time runs at 1.5.
        Engine.Run(0.04f); // 1.22 s
        Assert.Equal(1.5f, Time.timeScale);
        Assert.Equal(0f, Fade());
        Assert.False(m.Camera1.activeSelf);
        Assert.True(m.Camera2.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("carInGame"));

        // By 2.62 s time is back to 1 and carInGame has been reset.
        Engine.Run(1.4f); // 2.62 s
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("carInGame"));
        NoScriptErrors();
    }

    [Fact]
    public void EndTriggerShowsNoSignalAndSilencesCarAndMusic()
    {
        var end = Make<FirstMissionEndTrigger>();
        // nosignal starts off so that the test sees the trigger turn it on.
        end.nosignal.SetActive(false);
        end.gameObject.SetActive(true);
        var music = Obj("Music");
        var car = Obj("Car", null, typeof(AudioSource)).GetComponent<AudioSource>();
        car.Play();
        var hull = Obj("Hull", null, typeof(BoxCollider));
        // The hull is a child of the car, so the collider that enters belongs to an object whose
        // parent holds the AudioSource.
        hull.transform.parent = car.transform;

        end.gameObject.SendMessage("OnTriggerEnter", hull.GetComponent<BoxCollider>());
        Assert.True(end.nosignal.activeSelf);
        Assert.False(car.isPlaying);
        Assert.False(music.activeSelf);
        NoScriptErrors();
    }

    [Fact]
    public void DummyGetsItsMaterialsAndTheDoorOpens()
    {
        var s = Make<SetDummyMaterialsFirstMission>();
        var skin = Obj("Mesh", null, typeof(SkinnedMeshRenderer)).GetComponent<SkinnedMeshRenderer>();
        skin.transform.parent = s.dummy.transform;
        // Only the open door starts inactive; after one frame the two doors have swapped.
        s.door_opened.SetActive(false);
        s.gameObject.SetActive(true);
        Engine.Step();
        // Both the order of the materials and their count are checked.
        Assert.Equal(new[] { s.dummy_main_mat, s.dummy_invisible_mat }, skin.materials);
        Assert.False(s.door_closed.activeSelf);
        Assert.True(s.door_opened.activeSelf);
        NoScriptErrors();
    }
}

/// <summary>The small scene components: particles, frame rate, cameras, movers and the start-up setters.</summary>
public class SmallComponentTests : EngineTest
{
    static Camera MainCamera(Vector3 at)
    {
        var cam = Obj("Main Camera", "MainCamera", typeof(Camera));
        cam.transform.position = at;
        return cam.GetComponent<Camera>();
    }

    /// <summary>
    /// Makes a new object named after T, adds T to it and places it at the given point, which
    /// defaults to the origin.
    /// </summary>
    static T Add<T>(Vector3 at = default) where T : Component
    {
        var c = Obj(typeof(T).Name).AddComponent<T>();
        c.transform.position = at;
        return c;
    }

    // The frame rate here is 50 (0.02 s a frame); emission grows only while that is at least 0.9 of the minimum.
    [Theory]
    [InlineData(55f, true)]
    [InlineData(56f, false)]
    public void ParticlesGrowTenASecondWhileFrameRateHolds(float minAcceptable, bool grows)
    {
        // With 50 frames a second, a minimum of 55 gives 0.9 × 55 = 49.5, which the rate reaches,
        // so emission grows. A minimum of 56 gives 50.4, which it does not reach.
        Singleton<AutoQualityChooser>.Instance.settings.minAcceptableFramerate = minAcceptable;
        var particles = Obj("Sparks", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        particles.gameObject.AddComponent<ParticleAmountIncreaser>();
        // The first 0.1 s lets the component start before the baseline is read.
        Engine.Run(0.1f);
        float before = particles.emissionRate;
        Engine.Run(1f);
        Assert.Equal(grows ? 10f : 0f, particles.emissionRate - before, 2);
        NoScriptErrors();
    }

    [Fact]
    public void ShowFpsLabelsFramesOverFixedTimeEveryThreeSeconds()
    {
        Add<ShowFPS>();
        Engine.Run(2.5f);
        // Before the first three-second window closes, the label still shows 0.
        Assert.Equal("0", GUI.Drawn.Single().text);
        Engine.Run(0.6f);
        // After 3.1 s, the 150 frames of the first three seconds over 3 s give 50.
        Assert.Equal(50f, float.Parse(GUI.Drawn.Single().text), 1);
    }

    [Fact]
    public void LodLabelSitsCentredAboveTheObjectAndNotBehindTheCamera()
    {
        MainCamera(Vector3.zero);
        var info = Add<SimpleLODShowInfo>(new Vector3(0, 0, 10));
        info.lodSwitcher = info.gameObject.AddComponent<LODSwitcher>();
        info.lodSwitcher.lodLevel = 2;
        Engine.Step();
        GUIDrawn label = GUI.Drawn.Single();
        Assert.Equal("LOD 2", label.text);
        // (0, 2, 10) is 124.7 px above the centre of 1280x720 with a 60° field of view.
        Assert.Equal(590f, label.position.x, 2);
        // The screen y of 484.71 (360 + 124.71) is flipped into GUI space by taking it from 720,
        // then moved 20 more pixels up.
        Assert.Equal(720f - 484.71f - 20f, label.position.y, 1);
        Assert.Equal(100f, label.position.width);

        // At z −10 the object is behind a camera facing from the origin, so nothing is drawn.
        info.transform.position = new Vector3(0, 0, -10);
        Engine.Step();
        Assert.Empty(GUI.Drawn);
        NoScriptErrors();
    }

    [Fact]
    public void MainCameraHelpersFollowTheCamera()
    {
        MainCamera(new Vector3(1, 3, 2));
        var probe = Add<ReflectionProbe>();
        probe.gameObject.AddComponent<RealtimeReflection>();
        var far = Add<ParticleSystem>(new Vector3(0, 0, 200));
        far.gameObject.AddComponent<ParticleDistance>();
        var mill = Add<SimpleLODTredMill>(new Vector3(0, 0, 5));
        var bg = Obj("Bg");
        var sprite = Add<SpriteRenderer>();
        sprite.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(2, 1, 0)) };
        sprite.gameObject.AddComponent<SampleBgScaleScript>().BgObject = bg;

        Engine.Step(11);
        // The probe mirrors the camera's height: camera y 3 becomes probe y −3, with x and z kept.
        Assert.Equal(new Vector3(1, -3, 2), probe.transform.position);
        // One render per frame over the 11 steps.
        Assert.Equal(11, probe.renderCount);
        Assert.True(far.isStopped);
        // The expected x is 1280 / 720 × 10 / 2, about 8.89, and y is 10, for a sprite 2 wide and
        // 1 high.
        Assert.Equal(new Vector3(1280f / 720f * 10f / 2f, 10f, 1f), bg.transform.localScale);

        far.transform.position = new Vector3(0, 0, 50);
        mill.transform.position = new Vector3(0, 0, -7.5f); // the camera is at z 2
        Engine.Step(10);
        Assert.True(far.isPlaying);
        // 9.5 units behind the camera the mill stays put; at 10.5 behind it is sent to z 5, so the
        // threshold lies between the two.
        Assert.Equal(-7.5f, mill.transform.position.z);
        mill.transform.position = new Vector3(0, 0, -8.5f);
        Engine.Step();
        Assert.Equal(5f, mill.transform.position.z);
        NoScriptErrors();
    }

    [Fact]
    public void MoversTurnAndFlyAsTheirCodeSays()
    {
        Obj("Turret").transform.position = new Vector3(0, 0, 100);
        var cam = Add<Cam>();
        var listener = Add<AudioListener>(new Vector3(10, 0, 0));
        var look = Add<Look>(new Vector3(0, 0, 0));
        var roll = Add<CameraAnimator>();
        var extras = Add<AnimationExtras>();
        var flyer = Add<FPSFlyerMouse>(new Vector3(0, 0, 0));
        var physics = Add<FPSFlyerMousePhysics>();
        // Both input axes stay at 1 for the whole run.
        Input.SetAxis("Vertical", 1);
        Input.SetAxis("Horizontal", 1);
        Time.timeScale = 0.5f;

        Engine.Run(1f); // 100 frames of 0.01 s
        Assert.Equal(-10f, cam.transform.position.z, 3);
        Assert.Equal(listener.transform.position.normalized, look.transform.forward);
        Assert.Equal(10f, roll.transform.localEulerAngles.z, 1);
        // xPos is private, so it is read through reflection.
        Assert.Equal(10f, (float)typeof(AnimationExtras).GetField("xPos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(extras), 2);
        Assert.Equal(6f, flyer.transform.position.x, 3);
        Assert.Equal(6f, flyer.transform.position.z, 3);
        // The physics flyer's velocity is checked, not its position.
        Assert.Equal(6f, physics.GetComponent<Rigidbody>().velocity.x, 3);
        NoScriptErrors();
    }

    [Fact]
    public void StartSettersApplyTheirValuesAndBeautifySwitches()
    {
        var names = Make<mpMaterialNameSetter>();
        names.gameObject.SetActive(true);
        // The target frame rate is set on the same line as Add, before the first frame runs.
        Add<SetMaxFPS>().maxfps = 45;
        Obj("Directional light").transform.rotation = Quaternion.Euler(50, 30, 0);
        var projector = Add<SetShadowProjectorRotation>();
        var light = Add<Light>();
        light.gameObject.AddComponent<ShadowBiasSetter>();
        var beautify = Add<Beautify>();
        var switcher = Add<BeautifySwitcher>();

        Engine.Step();
        Assert.Equal(new[] { "mat1", "mat2", "mat3" }, new[] { names.mat1.name, names.mat2.name, names.mat3.name });
        Assert.Equal(45, Application.targetFrameRate);
        // The projector takes on the rotation given to the "Directional light" object.
        Assert.Equal(Quaternion.Euler(50, 30, 0), projector.transform.rotation);
        Assert.Equal(0.1f, light.shadowBias);
        // Each call flips Beautify's enabled state, so two calls bring it back.
        switcher.switch_On_Off();
        Assert.False(beautify.enabled);
        switcher.switch_On_Off();
        Assert.True(beautify.enabled);
        NoScriptErrors();
    }
}

/// <summary>Chronos, the particle pack's collision forwarder and the components that do nothing by design.</summary>
public class PackageComponentTests : EngineTest
{
    [Fact]
    public void TransformRecorderPutsTheTransformBackOnRewind()
    {
        var clock = Obj("Timekeeper", null, typeof(GlobalClock)).GetComponent<GlobalClock>();
        var rec = Obj("Box").AddComponent<TransformRecorder>();
        // With a 0.1 s interval at 0.02 s a frame, a sample is taken every fifth frame.
        rec.recordingInterval = 0.1f;
        for (int x = 0; x < 50; x++)
        {
            // Frame n sets x to n, so the recorded path runs from 0 to 49.
            rec.transform.position = new Vector3(x, 0, 0);
            Engine.Step();
        }
        clock.localTimeScale = -1;
        Engine.Step(25); // back 0.5 s: where it was 25 frames before
        // Going back 25 frames from x 49 gives 24; a precision of 0 leaves room for the 0.1 s
        // sampling.
        Assert.Equal(24f, rec.transform.position.x, 0);
        Engine.Step(50);
        // Rewinding 50 more frames than were recorded stops at the first position.
        Assert.Equal(0f, rec.transform.position.x, 3);
        NoScriptErrors();
    }

    class Handler : ICollisionHandler
    {
        public GameObject hit;
        public Collision collision;
        /// <summary>
        /// Keeps only the last call's arguments so the test can compare them by identity.
        /// </summary>
        public void HandleCollision(GameObject obj, Collision col) { hit = obj; collision = col; }
    }

    /// <summary>
    /// This field exists only so that its attribute's tooltip can be read back.
    /// </summary>
    [SingleLine("How hot the fire burns")] public float heat;

    [Fact]
    public void FireForwardsEachCollisionToItsHandlerAndSingleLineKeepsItsTooltip()
    {
        var handler = new Handler();
        var fire = Obj("Fire").AddComponent<FireCollisionForwardScript>();
        fire.CollisionHandler = handler;
        var col = new Collision { collider = Obj("Wall", null, typeof(BoxCollider)).GetComponent<BoxCollider>() };
        fire.gameObject.SendMessage("OnCollisionEnter", col);
        // Same checks identity: the forwarder passes its own game object and the very Collision it
        // received.
        Assert.Same(fire.gameObject, handler.hit);
        Assert.Same(col, handler.collision);
        Assert.Equal("How hot the fire burns", GetType().GetField("heat").GetCustomAttribute<SingleLineAttribute>().Tooltip);
        NoScriptErrors();
    }

    [Fact]
    public void PlaceholdersLoadAndRunWithoutEffect()
    {
        PlayerPrefs.SetInt("carInGame", 1);
        // All three components sit on one object. Three frames give Start and Update a chance to
        // run, and carInGame must stay at 1.
        Obj("Scenery", null, typeof(DisableChistmas), typeof(timeBackMobile), typeof(FinishObjectivesHill));
        Engine.Step(3);
        Assert.Equal(1, PlayerPrefs.GetInt("carInGame"));
        NoScriptErrors();
    }
}
