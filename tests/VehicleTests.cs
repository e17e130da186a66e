/*
 * Exercises vehicle switching by touch and each vehicle's own controls. Site builds a gameplay
 * scene with a car, an excavator and a crane at the values 0, 60 and 120, which Look and HoldOn
 * then use to aim at or take over one of them. The camera touch component shows hold progress in
 * imgchange's fill and its result in the sprite read by Mark. The control tests instead add one
 * control component to a bare object and feed ControlFreak2 axes through CF2Input.SetAxis. They
 * then advance time with Run and check joint angles, positions and rope lengths against the limits
 * set on the component.
 */
using System.Linq;
using ControlFreak2;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Switching vehicles by touch, each vehicle's controls, the crane hook.
public class VehicleTests : GameTest
{
    /// <summary>
    /// Makes a named child transform for a control to drive.
    /// </summary>
    static Transform Part(string name, GameObject parent = null) => Scenes.Make(name, parent).transform;
    /// <summary>
    /// Maps a stored euler angle from 0..360 to a signed one, so 330 becomes -30 while 30 stays 30;
    /// exactly 180 is kept as is.
    /// </summary>
    static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

    /// <summary>
    /// Built anew by Site or by a test itself, and read by Mark and the assertions of the running
    /// test.
    /// </summary>
    GameplayScene scene;
    Touch car, excavator, crane;

    void Site()
    {
        scene = new GameplayScene();
        car = scene.Vehicle("Car", "Car", 0);
        excavator = scene.Vehicle("Excavator", "Excavator", 60);
        crane = scene.Vehicle("Crane", "Crane", 120, crane: true);
        scene.Load();
        Run(0.1f);
    }

    /// <summary>
    /// The sprite on imgchange's first child, which the asserts expect to be none, tick or cross.
    /// </summary>
    Sprite Mark => scene.CameraTouch.imgchange.transform.GetChild(0).GetComponent<Image>().sprite;

    [Fact]
    public void HoldingAFingerOnAVehicleTakesItOver()
    {
        Site();
        scene.Look(0);
        var finger = LeanTouch.PutDown(new Vector2(640, 360));
        // Holding for 0.6 s fills imgchange to 1 and switches to the car. Only the car can drive,
        // with a running engine; its controls show and its outline hides, while the excavator's
        // outline shows.
        Run(0.6f);

        Assert.Equal(1, scene.CameraTouch.imgchange.fillAmount);
        Assert.Same(scene.CameraTouch.tick, Mark);
        Assert.Same(car.transform, scene.Rig.Target);
        var rcc = car.GetComponent<RCC_CarControllerV3>();
        Assert.True(rcc.canControl && rcc.engineRunning);
        Assert.True(car.controls.activeInHierarchy && scene.CameraTouch.CarControls.activeInHierarchy);
        Assert.False(car.outline.activeInHierarchy);
        var other = excavator.GetComponent<RCC_CarControllerV3>();
        Assert.False(other.canControl || other.engineRunning);
        Assert.True(excavator.outline.activeInHierarchy);

        // Lifting the finger empties the fill and resets the mark to none within 0.3 s.
        LeanTouch.Lift(finger);
        Run(0.3f);
        Assert.Equal(0, scene.CameraTouch.imgchange.fillAmount);
        Assert.Same(scene.CameraTouch.none, Mark);

        // Taking over the excavator stops the car and hides its controls.
        scene.HoldOn(60);
        Assert.Same(excavator.transform, scene.Rig.Target);
        Assert.False(rcc.canControl || rcc.engineRunning);
        Assert.False(car.controls.activeInHierarchy);
    }

    [Fact]
    public void TheCraneTakesItsOwnControlsAndHidesTheCarControls()
    {
        Site();
        scene.HoldOn(0);
        // Taking the crane after the car enables scene.Crane, shows the crane's own controls,
        // hides the shared car controls and stops the car's engine. Going back to the car disables
        // the crane and its controls again.
        scene.HoldOn(120);

        Assert.Same(crane.transform, scene.Rig.Target);
        Assert.True(scene.Crane.enable);
        Assert.True(crane.controls.activeInHierarchy);
        Assert.False(scene.CameraTouch.CarControls.activeInHierarchy);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().engineRunning);

        scene.HoldOn(0);
        Assert.False(scene.Crane.enable);
        Assert.False(crane.controls.activeInHierarchy);
    }

    [Fact]
    public void AHoldThatEndsOnAnotherObjectShowsTheCross()
    {
        Site();
        scene.Look(0);
        LeanTouch.PutDown(new Vector2(640, 360));
        // The view moves to the excavator while the finger is still down, so the hold ends on
        // another object. The mark becomes the cross and neither vehicle gains control.
        scene.Look(60);
        Run(0.6f);

        Assert.Same(scene.CameraTouch.cross, Mark);
        Assert.False(car.GetComponent<RCC_CarControllerV3>().canControl);
        Assert.False(excavator.GetComponent<RCC_CarControllerV3>().canControl);
    }

    [Fact]
    public void ATouchOverTheUiOrOnTheFollowedVehicleSwitchesNothing()
    {
        Site();
        var start = scene.Rig.Target;
        scene.Look(0);
        // The finger lands over the UI and IsOverGui is cleared before time runs. The test
        // therefore expects the state at touch-down alone to block the switch and keep the fill at
        // 0.
        var finger = LeanTouch.PutDown(new Vector2(640, 360), overGui: true);
        finger.IsOverGui = false;
        Run(0.6f);
        Assert.Same(start, scene.Rig.Target);
        Assert.Equal(0, scene.CameraTouch.imgchange.fillAmount);
        LeanTouch.Lift(finger);

        // A hold on the vehicle the rig already follows does not start the fill either.
        scene.HoldOn(0);
        LeanTouch.PutDown(new Vector2(640, 360));
        Run(0.2f);
        Assert.Equal(0, scene.CameraTouch.imgchange.fillAmount);
    }

    /// <summary>
    /// Builds an excavator control on a bare root with one transform per joint. Limits are ±30 for
    /// the body, ±20 for boom and arm and ±40 for the hand.
    /// </summary>
    ExcavatorControl Excavator()
    {
        var root = Scenes.Make("Excavator", null);
        var control = root.AddComponent<ExcavatorControl>();
        (control.body, control.lBow, control.arm, control.hand) = (Part("Body", root), Part("Boom", root), Part("Arm", root), Part("Hand", root));
        (control.projector, control.pos) = (Part("Projector", root), Part("Shovel", root));
        (control.minBody, control.maxBody, control.minLBow, control.maxLBow) = (-30, 30, -20, 20);
        (control.minArm, control.maxArm, control.minHand, control.maxHand) = (-20, 20, -40, 40);
        return control;
    }

    [Fact]
    public void TheExcavatorsJointsStepWithinTheirLimits()
    {
        var control = Excavator();
        foreach (var axis in new[] { "ExcvatorBody", "ExcvatorArm", "ExcvatorForeArm", "ExcvatorHand" })
            CF2Input.SetAxis(axis, 1);
        // At full axis for 0.2 s the body turns 4 degrees, boom and arm 3 and the hand 10, that is
        // 20, 15, 15 and 50 degrees per second.
        Run(0.2f);
        Assert.Equal(4, control.body.localEulerAngles.y, 3);
        Assert.Equal(3, control.lBow.localEulerAngles.z, 3);
        Assert.Equal(3, control.arm.localEulerAngles.z, 3);
        Assert.Equal(10, control.hand.localEulerAngles.z, 3);

        Run(3);
        // After three more seconds each joint is held at its limit, with a small overshoot
        // allowed: up to 0.41 for the body and 1 for the hand.
        Assert.InRange(control.body.localEulerAngles.y, 30, 30.41f);
        Assert.InRange(control.hand.localEulerAngles.z, 40, 41);

        CF2Input.SetAxis("ExcvatorBody", -1);
        // Reversing the body axis for 5 s carries it across to the lower limit, stored as about
        // 330 and read through Signed as -30.
        Run(5);
        Assert.InRange(Signed(control.body.localEulerAngles.y), -30.41f, -30);
    }

    [Fact]
    public void APartlyDeflectedAxisMovesNothing()
    {
        var control = Excavator();
        // An axis at 0.9 in either direction leaves both joints at 0 after a second, so that
        // deflection is not enough to move them.
        CF2Input.SetAxis("ExcvatorBody", 0.9f);
        CF2Input.SetAxis("ExcvatorHand", -0.9f);
        Run(1);
        Assert.Equal(0, control.body.localEulerAngles.y);
        Assert.Equal(0, control.hand.localEulerAngles.z);
    }

    [Fact]
    public void TheBulldozersArmAndHandStepWithinTheirLimits()
    {
        var root = Scenes.Make("Bulldozer", null);
        var control = root.AddComponent<BullDozerControls>();
        (control.arm, control.hand) = (Part("Arm", root), Part("Blade", root));
        (control.minArm, control.maxArm, control.minHand, control.maxHand) = (-10, 10, -10, 10);
        // A negative arm axis raises the arm angle to +3 in 0.2 s, while the same input drives the
        // blade to -3, so the two axes turn opposite ways.
        CF2Input.SetAxis("BulldozerArm", -1);
        CF2Input.SetAxis("BulldozerHand", -1);
        Run(0.2f);
        Assert.Equal(3, control.arm.localEulerAngles.x, 3);
        Assert.Equal(-3, Signed(control.hand.localEulerAngles.x), 3);

        // Both joints stop at their ±10 limits, with up to 0.31 past them allowed.
        Run(2);
        Assert.InRange(control.arm.localEulerAngles.x, 10, 10.31f);
        Assert.InRange(Signed(control.hand.localEulerAngles.x), -10.31f, -10);
    }

    [Fact]
    public void TheLoaderTiltsItsBodyAndDoorAndUnloadsTheTrailer()
    {
        var root = Scenes.Make("Loader", null);
        var loader = root.AddComponent<Loader>();
        (loader.body, loader.door) = (Part("Body", root), Part("Door", root));
        (loader.minBody, loader.maxBody) = (-20, 20);
        loader.trailer = Scenes.Make("Trailer", root);
        loader.trailerDoor = Scenes.Make("Trailer Door", root);
        loader.sandParticles = Scenes.Make("Sand", root);
        loader.sandParticles.SetActive(false);

        // With no axis set, the body is already at 4 degrees and the door at -8 after 0.2 s.
        Run(0.2f);
        Assert.Equal(4, loader.body.localEulerAngles.z, 3);
        Assert.Equal(-8, Signed(loader.door.localEulerAngles.z), 3);
        // A positive body axis tilts the body toward its lower limit, reaching -20 within three
        // seconds.
        CF2Input.SetAxis("LoaderBody", 1);
        Run(3);
        Assert.InRange(Signed(loader.body.localEulerAngles.z), -20.41f, -20);

        // UnloadLoader tilts the trailer negative and its door positive while the sand shows. The
        // sand is off by 3.1 s, and both parts are back at 0 by 6.2 s.
        loader.UnloadLoader();
        Run(1.5f);
        Assert.True(loader.sandParticles.activeInHierarchy);
        Assert.InRange(Signed(loader.trailer.transform.localEulerAngles.z), -39, -1);
        Assert.InRange(loader.trailerDoor.transform.localEulerAngles.z, 1, 39);
        Run(1.6f);
        Assert.False(loader.sandParticles.activeInHierarchy);
        Run(3.1f);
        Assert.Equal(0, Signed(loader.trailer.transform.localEulerAngles.z), 2);
        Assert.Equal(0, Signed(loader.trailerDoor.transform.localEulerAngles.z), 2);
    }

    [Fact]
    public void TheMobileCraneTurnsExtendsAndWindsItsRopeWithinItsLength()
    {
        // The mobile crane is a touchable vehicle at 240, and its rope shows only once it is taken
        // over.
        scene = new GameplayScene();
        var mobile = scene.Vehicle("Mobile Crane", "Moblie Crane", 240);
        var cran = mobile.gameObject.AddComponent<MobileCran>();
        (cran.body, cran.position) = (Part("Turntable", mobile.gameObject), Part("Hook Point", mobile.gameObject));
        (cran.minBody, cran.maxBody, cran.minrod, cran.maxrod) = (-90, 90, 1, 2);
        cran.cranRod = Scenes.Make("Rod", mobile.gameObject);
        cran.rope = Scenes.Make("Rope", null);
        cran.rope.SetActive(false);
        (cran.bodycontroll, cran.RopeTrollycontroll, cran.ropecontroll) = ("CraneBody", "CraneRod", "CraneRope");
        cran.Rope = Scenes.Add<UltimateRope>("Ultimate Rope", null);
        // The rope may extend to 3, growing at 2 and shrinking at 1.5 per second.
        cran.Rope.ExtensibleLength = 3;
        (cran.RopeExtensionSpeed, cran.RopeShortenSpeed) = (2, 1.5f);
        scene.Load();
        Run(0.1f);
        Assert.False(cran.rope.activeInHierarchy);

        scene.HoldOn(240);
        CF2Input.SetAxis("CraneBody", -1);
        CF2Input.SetAxis("CraneRod", 1);
        CF2Input.SetAxis("CraneRope", 1);
        // Half a second at full axis extends the rope by 2 × 0.5 = 1, turns the body past 5
        // degrees and stretches the rod past 1.5. After two more seconds the rope stops at its
        // length of 3 instead of 5, and the rod stops at maxrod 2.
        Run(0.5f);
        Assert.True(cran.rope.activeInHierarchy);
        Assert.True(cran.body.localEulerAngles.y > 5);
        Assert.True(cran.cranRod.transform.localScale.y > 1.5f);
        Assert.Equal(1, cran.Rope.m_fCurrentExtension, 3);
        Run(2);
        Assert.Equal(3, cran.Rope.m_fCurrentExtension, 3);
        Assert.InRange(cran.cranRod.transform.localScale.y, 2, 2.041f);

        // Winding in for one second takes 1.5 off, from 3 to 1.5.
        CF2Input.SetAxis("CraneRope", -1);
        Run(1);
        Assert.Equal(1.5, cran.Rope.m_fCurrentExtension, 3);
        // Hiding the vehicle's controls hides the rope again within 0.1 s.
        mobile.GetComponent<Touch>().controls.SetActive(false);
        Run(0.1f);
        Assert.False(cran.rope.activeInHierarchy);
    }

    [Fact]
    public void ThePalletJackLiftsWithinItsLimits()
    {
        var root = Scenes.Make("Pallet Jack", null);
        var jack = root.AddComponent<PalletJack>();
        jack.lifter = Scenes.Make("Lifter", root);
        (jack.minHand, jack.maxHand) = (0, 1);
        // Under the axis the lifter rises 0.4 in 0.2 s, which is 2 per second, and stops at
        // maxHand 1.
        CF2Input.SetAxis("PalletHand", 1);
        Run(0.2f);
        Assert.Equal(0.4f, jack.lifter.transform.localPosition.y, 3);
        Run(1);
        Assert.InRange(jack.lifter.transform.localPosition.y, 1, 1.041f);

        CF2Input.SetAxis("PalletHand", 0);
        // The up button raises the lifter about 1.2 in one second, from 1 to 2.2, and the down
        // button lowers it about 1 in half a second.
        jack.UpPointerDown();
        Run(1);
        Assert.InRange(jack.lifter.transform.localPosition.y, 2.2f, 2.241f);
        jack.UpPointerUp();
        jack.DownPointerDown();
        Run(0.5f);
        Assert.InRange(jack.lifter.transform.localPosition.y, 1.19f, 1.25f);
    }

    [Fact]
    public void TheMixerSpinsItsDrumAndTipsToUnload()
    {
        var root = Scenes.Make("Mixer", null);
        var mixer = root.AddComponent<Mixture>();
        (mixer.body, mixer.body2, mixer.body3) = (Part("Body", root), Part("Drum", root), Part("Chute", root));
        (mixer.onbtn, mixer.offbtn, mixer.unloadbtn) = (Scenes.Add<Button>("On", null), Scenes.Add<Button>("Off", null), Scenes.Add<Button>("Unload", null));
        mixer.particle = Scenes.Add<ParticleSystem>("Concrete", root);
        (mixer.minBody, mixer.maxBody) = (-10, 0);
        Run(0.1f);
        // The off and unload buttons start hidden. Turning the mixer on swaps the on button for
        // unload within 1.1 s and sets the drum turning.
        Assert.False(mixer.offbtn.gameObject.activeInHierarchy || mixer.unloadbtn.gameObject.activeInHierarchy);

        mixer.onbtn.onClick.Invoke();
        Run(1.1f);
        Assert.True(mixer.on && mixer.unloadbtn.gameObject.activeInHierarchy && !mixer.onbtn.gameObject.activeInHierarchy);
        var drum = mixer.body2.eulerAngles;
        Run(0.5f);
        Assert.NotEqual(drum, mixer.body2.eulerAngles);

        // The first unload click tips the body to minBody -10 and leaves maxParticles at 25 or 26.
        // The second click lowers it by 10 within 0.2 s.
        mixer.unloadbtn.onClick.Invoke();
        Run(1);
        Assert.InRange(Signed(mixer.body.localEulerAngles.z), -10.41f, -10);
        int particles = mixer.particle.maxParticles;
        Assert.InRange(particles, 25, 26);

        mixer.unloadbtn.onClick.Invoke();
        Run(0.2f);
        Assert.Equal(particles - 10, mixer.particle.maxParticles);
        // The off button clears on at once and shows the on button again.
        mixer.offbtn.onClick.Invoke();
        Assert.False(mixer.on);
        Assert.True(mixer.onbtn.gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheHookPicksOneTaggedObjectAndDropsItOnTheButton()
    {
        var hook = Scenes.Add<AttachOnCollision_QR2>("Hook", null);
        hook.tagToAttach = "Pickable";
        hook.btnDrop = Scenes.Add<Button>("Drop", null).gameObject;
        hook.btnDrop.SetActive(false);
        hook.AttachObjectPosition = Scenes.Make("Site", null);
        hook.ropend = Scenes.Make("Rope End", null);
        hook.ropend.AddComponent<Rigidbody>().mass = 2;
        var wall = Scenes.Solid("Wall", null, default, "Pickable");
        wall.AddComponent<Rigidbody>().mass = 50;
        var flashing = wall.AddComponent<FlashingController>();
        flashing.SetColorFlash(Color.red, Color.blue);
        var pipe = Scenes.Solid("Pipe", null, default, "Pickable");
        Run(0.1f);

        // The hook takes the wall and leaves the pipe alone while it holds the wall. The wall
        // becomes its child and loses its Rigidbody, whose mass of 50 moves to the rope end; the
        // drop button shows and the wall turns green.
        GameplayScene.Enter(hook.gameObject, wall);
        GameplayScene.Enter(hook.gameObject, pipe);
        Assert.True(AttachOnCollision_QR2.Picked);
        Assert.Same(wall, hook.picked);
        Assert.Same(hook.transform, wall.transform.parent);
        Assert.Null(pipe.transform.parent);
        Assert.Equal(50, hook.ropend.GetComponent<Rigidbody>().mass);
        Assert.Null(wall.GetComponent<Rigidbody>());
        Assert.True(hook.btnDrop.activeInHierarchy);
        Assert.Equal(Color.green, wall.GetComponent<MeshRenderer>().material.color);

        // Dropping reparents the wall to AttachObjectPosition and gives back both masses, 50 to
        // the wall and 2 to the rope end. It also hides the drop button and untags the wall, which
        // is tagged Pickable again within 0.3 s.
        hook.btnDrop.GetComponent<Button>().onClick.Invoke();
        Assert.False(AttachOnCollision_QR2.Picked);
        Assert.Same(hook.AttachObjectPosition.transform, wall.transform.parent);
        Assert.Equal(50, wall.GetComponent<Rigidbody>().mass);
        Assert.Equal(2, hook.ropend.GetComponent<Rigidbody>().mass);
        Assert.False(hook.btnDrop.activeInHierarchy);
        Assert.Equal("Untagged", wall.tag);
        Run(0.3f);
        Assert.Equal("Pickable", wall.tag);
    }

    [Fact]
    public void PickObjectsReportsTheMissionByWhatItHits()
    {
        var box = Scenes.Add<PickObjects>("Box", null);
        var loader = Scenes.Make("Loader", null);
        loader.tag = "Loader";
        // A hit on an object tagged Loader logs "Mission Done", and a hit on anything else logs
        // "Mission Failed", in that order.
        box.gameObject.SendMessage("OnCollisionEnter", new Collision(loader));
        box.gameObject.SendMessage("OnCollisionEnter", new Collision(Scenes.Make("Ground", null)));
        Assert.Equal(new[] { "Mission Done", "Mission Failed" }, Engine.Log.ToArray());
    }
}
