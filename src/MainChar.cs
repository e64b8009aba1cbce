/*
 * Runs one player's character: it reads gamepad or keyboard input, walks and jumps, and performs a
 * charged dash steered by the hat's tilt. The dash has three stages, each swapping the per-tick
 * routine in pup's "mainUpdate" slot. dashBegin charges while focusLevel tweens from 0 to 1,
 * releasing the button calls dashBeginEffective to launch with dashUpdate, and a hit, low speed or
 * a jump leads to cancelDash, which puts update back. Game-flow events from GameMaster.caller park
 * the character at y = 600, bring it back, and then enable control. A hit on the weak collider
 * either knocks the hat off and ends the round for the other player, or, when both characters are
 * hit within the same short window, only blinks.
 */
#region using

using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

#endregion

public class MainChar : PlatformingEntity {
    private bool canPress = true;
    private bool canDash = true;
    public bool canControl = true;
    public bool onForeground;
    /// <summary>
    /// Counted up on each update; canPressNow only jumps while this is below 5.
    /// </summary>
    private int lastPressedTime;
    private bool invulnerable;
    public bool isDead;
    public bool isInvincible;
    private BlinkingFlashInvisible blink;
    private string currentAnim = "idle";
    public MultiPlayerInterface mp;
    private float dashVX;
    private float dashVY;

    /// <summary>
    /// Counts updates since the last dash began. update re-enables canDash once the pre-increment
    /// value passes 25.
    /// </summary>
    private int dashCooldown;

    /// <summary>
    /// -1000 means no target; checkTarget then steers by 0.
    /// </summary>
    [NonSerialized]
    public float jumpTarget = -1000;

    //dasher
    public bool stunned;
    private int timeStun;
    /// <summary>
    /// Set at launch to 10 + dashSpeedDep * focusLevel and shrunk by 5% each dashUpdate. At full
    /// charge it starts at 60 and falls below 5 after 49 ticks (60 * 0.95^49 ≈ 4.9), which ends the
    /// dash.
    /// </summary>
    private float dashSpeed = 35;
    private float dashSpeedDep = 50;
    private bool lastDashFromGround;
    public bool dashing;
    public bool alreadyFinishedPoints;
    /// <summary>
    /// Holds each body's drag (x) and angularDrag (y) from before the charge; dashBeginEffective
    /// indexes it with the same set of child bodies to restore them.
    /// </summary>
    private Dictionary<Rigidbody, Vector2> drags = new Dictionary<Rigidbody, Vector2>();
    private bool inited;
    public int points;
    public int trapCurrency;
    private bool hasLife;
    private MainChar hitter;
    public int currentRanking;
    public bool hasTheGoat;
    public FollowingGoat followingGoat;
    /// <summary>
    /// Dashes since last touching ground, landing or jumping; update only re-enables dashing while
    /// it is below 2, unless grounded.
    /// </summary>
    private int numDashes;
    /// <summary>
    /// True only during the charge stage, from dashBegin until dashBeginEffective; dashing alone
    /// also covers the launch.
    /// </summary>
    private bool dashing2;
    private float vYWhenDashingStart;
    private float vXWhenDashingStart;
    private int goatPoints;
    private int goatCountDown;
    public FollowingGoat myGoat;
    public tk2dFontData[] fonts;
    public tk2dFontData myFont;
    public float goatSpeed;
    private float normalSpeed;
    private Vector3 origSize;
    private int goatPoints2;
    private int joystickCheck;
    public tk2dFontData whiteFont;
    private List<Vector2> posList;
    public tk2dSprite[] dashLines;
    private tk2dSpriteAnimator anim;
    private Vector2 dashAxis;

    private Transform redressor;
    private Transform hat;
    private bool dashBeginning;
    private Rigidbody hatBody;
    private HingeJoint headJoint;
    private Rigidbody headBody;
    /// <summary>
    /// Static, so it is shared by every MainChar: two hits landing within the same short window
    /// push it to 2, and weakCollision2 then treats both as a clash.
    /// </summary>
    private static int numHurt;
    public float focusLevel;
    private tk2dSpriteAnimator legAnim;
    private tk2dSprite legSpr;
    private tk2dSprite spr;
    private tk2dSprite headSpr;

    /// <summary>
    /// Gravity captured in Awake, so onRealStart can restore it after its temporary low-gravity
    /// drop.
    /// </summary>
    private float myGrav;
    public PhysicMaterial phys;
    private Transform shadow;
    private Transform focusRing;
    private Vector3 aiguilleStartRots;
    private Transform aiguille1;
    private Transform aiguille2;
    private Transform aiguille3;
    private Vector3 initialPos;
    private tk2dSpriteAnimator animLeftArm;
    private tk2dSpriteAnimator animRightArm;
    /// <summary>
    /// angularSpeed and speeds hold the hat's scaled motion at the moment of a hit, reapplied to
    /// the hat's replacement Rigidbody.
    /// </summary>
    private Vector3 angularSpeed;
    private Vector3 speeds;
    /// <summary>
    /// Armed by onRealStart so that only the first landing afterwards shakes the camera.
    /// </summary>
    private bool firstLanding;

    private void Awake() {
        myGrav = globalGravity;
        shadow = transform.FindChild("shadow");
        focusRing = transform.FindChild("focusRing");
        // Shadow and focus ring are moved to the parent so they no longer follow this body's
        // rotation; updateShadow and stayRotate position them by hand.
        focusRing.parent = transform.parent;
        shadow.parent = transform.parent;
        animRightArm = transform.FindChild("armRight").GetComponent<tk2dSpriteAnimator>();
        animLeftArm = transform.FindChild("armLeft").GetComponent<tk2dSpriteAnimator>();

        // These four events park, reveal and release the character; beginControls is the only
        // place here that turns canControl back on.
        GameMaster.caller.Listen("realStart", onRealStart);

        GameMaster.caller.Listen("appearMainChars",onAppearMainChars);

        GameMaster.caller.Listen("doNotStartYet", onDoNotStart);
        GameMaster.caller.Listen("realRealStart",beginControls);


        numHurt = 0;
        mp = GetComponent<MultiPlayerInterface>();

        hat = transform.FindChild("Head/hat");
        hatBody = hat.GetComponent<Rigidbody>();
        headJoint = transform.FindChild("Head").GetComponent<HingeJoint>();
        headBody = headJoint.GetComponent<Rigidbody>();
        legAnim = transform.FindChild("legs").GetComponent<tk2dSpriteAnimator>();
        legAnim.AnimationEventTriggered = onStep;
        legSpr = transform.FindChild("legs").GetComponent<tk2dSprite>();
        headSpr = transform.FindChild("Head").GetComponent<tk2dSprite>();
        aiguille1 = focusRing.FindChild("aiguille1");
        aiguille2 = focusRing.FindChild("aiguille2");
        aiguille3 = focusRing.FindChild("aiguille3");
        aiguilleStartRots.x = aiguille1.localRotation.eulerAngles.z;
        aiguilleStartRots.y = aiguille2.localRotation.eulerAngles.z;
        aiguilleStartRots.z = aiguille3.localRotation.eulerAngles.z;
        spr = GetComponent<tk2dSprite>();
        normalSpeed = cSpeed;
        // Every pair of this character's own colliders is told to ignore each other (each pair is
        // visited twice), so the ragdoll parts never push against each other.
        foreach(Collider a in GetComponentsInChildren<Collider>()) {
            foreach(Collider b in GetComponentsInChildren<Collider>()) {
                if(a != b) Physics.IgnoreCollision(a, b);
            }
        }
        getCollider("attackCollision").enabled = false;
        GameMaster.caller.Listen("finishGame",onFinishGame);

        focusRing.gameObject.SetActive(false);
        legAnim.Play("idle");

        currentAnim = "idle";
        // With a UI present, input stays off until the "realRealStart" event.
        if(UI.exists) {
            canControl = false;
        }
        shadow.renderer.enabled = false;
        // The start position is remembered and the body parked at y = 600 with its shadow hidden;
        // onAppearMainChars puts it back.
        initialPos = transform.position;
        Vector3 parked = initialPos;
        parked.y = 600;
        transform.position = parked;
    }

    private void onAppearMainChars() {
        shadow.renderer.enabled = true;
        transform.position = initialPos;
    }

    private void beginControls() {
        canControl = true;
    }

    private void onStep(tk2dSpriteAnimator arg1,tk2dSpriteAnimationClip arg2,int arg3) {
        if(onGround) {
            AudioController.Play("walk");
        }
    }
    private void onRealStart() {
        // Gravity is set to -10 for a delay of 50, then restored to myGrav.
        globalGravity = -10;
        shadow.renderer.enabled = true;
        pup.WaitToDo(() => {
            globalGravity = myGrav;
        },50);
        firstLanding = true;
    }

    private void onDoNotStart() {
        shadow.renderer.enabled = false;
        Vector3 parked = transform.position;
        parked.y = 600;
        transform.position = parked;
    }

    private void onFinishGame() {
        foreach(Rigidbody a in GetComponentsInChildren<Rigidbody>()) {
            a.isKinematic = true;
        }
    }

    private void Start() {
        start();
    }

    private void onInit() {
        PuppetMaster.WaitToDo(start);
    }

    public void start() {
        // Guarded by inited, because both Start and setPlayer call this.
        if(!inited) {
            inited = true;
            colIdentity = "mainChar";
            blink = GetComponent<BlinkingFlashInvisible>();
            getStats();
            init();
            anim = GetComponent<tk2dSpriteAnimator>();
            // myPlayer is 1-based: player 1 uses fonts[0].
            myFont = fonts[mp.myPlayer - 1];

            if(name == "Char2") {
                looksStraight = false;
            }
        }
    }

    private void getStats() {

    }

    protected override void OnCollisionEnter(Collision collisionInfo) {
        base.OnCollisionEnter(collisionInfo);
        // While dashing, every contact installs checkIfUndash under "checkDashUndoPatch" so the
        // dash can be stopped if the contact stalls it.
        if(dashing) {
            pup.SetUpdate(checkIfUndash, "checkDashUndoPatch");
        }
    }

    private void checkIfUndash() {
        // Only during the launch: a squared speed below 10 (for example vX = 2, vY = 2 gives 8)
        // interrupts the dash; otherwise the check removes itself after a delay of 1.
        if(dashing && !dashing2) {
            if(vX * vX + vY * vY < 10) {
                interruptDashOnHit();
            } else {
                pup.WaitToDo(() => {
                    pup.SetUpdate(null, "checkDashUndoPatch");
                },1,"undashCHeckFinishDelay");
            }
        }
    }

    public override void update() {
        if(stunned) {
            // Stun drains 3 per tick on ground and 1 in the air: stunFor(20) lasts 7 grounded
            // ticks but 20 airborne ones.
            if(onGround) timeStun -= 3;
            else timeStun--;
            if(timeStun <= 0)
                unstun();
        }
        updateShadow();
        lastPressedTime++;
        controls();
        if(onGround) numDashes = 0;
        if(!canDash) {
            // Post-increment compares the old value, so from 0 the dash comes back on the 27th
            // update, and only if grounded, after a ground dash, or with fewer than 2 air dashes.
            if(dashCooldown++ > 25) {
                if(onGround || lastDashFromGround || numDashes < 2)
                    canDash = true;
            }
        }
        // Velocity is doubled on every update while on the foreground, before base.update uses it.
        if(onForeground) {
            vX *= 2;
            vY *= 2;
        }
        base.update();
    }

    private void updateShadow() {
        Vector3 sp = shadow.position;
        sp.x = transform.position.x;
        shadow.position = sp;
        // Scale is -100 divided by the vertical gap (shadow below is negative): a gap of 200 gives
        // 0.5. Within 100 units it clamps to 1, and a shadow above the body or level with it gives
        // 0.
        float dist = Mathf.Clamp(-100 / (sp.y - transform.position.y),0,1);
        shadow.localScale = new Vector3(dist,dist,0);
    }

    private void FixedUpdate() {
        // During the launch the head's spin is zeroed each physics step so the hat, which sets the
        // dash direction, is not swung by the joint.
        if(dashing && !dashing2) {
            headBody.angularVelocity = new Vector3();
        } else if(onGround) {
            float rot = myTrans.localRotation.eulerAngles.z;
            // The angle is mapped to -180..180, then the torque is scaled by -rot * |rot|. For
            // 350° (-10°) that is 100000 * 100 = 1e7, turning the body back toward upright.
            if(rot > 180) rot -= 360;
            rig.AddRelativeTorque(0,0,100000 * -rot * Mathf.Abs(rot));
        }
    }

    private void controls() {

        if(canControl && !stunned) {
            float hor = mp.GetAxis("LX");
            // The gamepad axis takes priority; the keyboard axis is read only when the gamepad
            // reports exactly 0.
            if(hor == 0) {
                if(name == "Char1")
                    hor = Input.GetAxis("Controls1");
                else
                    hor = Input.GetAxis("Controls2");
            }
            // This local vX hides the field vX: the walk and idle choice uses the speed goSpeed
            // returns, while the fall check uses the field vY.
            float vX = goSpeed(hor);

            var motor = headJoint.motor;
            headJoint.motor = motor;
            if(!stunned && !dashing) {
                // A squared speed above 0.3 (|vX| > about 0.55) counts as walking.
                if(vX * vX > 0.3f) {
                    if(currentAnim != "walk") {
                        currentAnim = "walk";
                        legAnim.Play("walk");
                    }
                } else {
                    if(onGround) {
                        if(currentAnim != "idle") {
                            currentAnim = "idle";
                            legAnim.Play("idle");
                        }
                    } else if(vY <= 0) {
                        if(currentAnim != "fall") {
                            currentAnim = "fall";
                            legAnim.Play("fall");
                        }
                    }

                }
            }

            // && binds tighter than ||, so each keyboard button only counts for its own named
            // character; the jump is attempted on every update the button is held.
            if(mp.GetButton("O") || Input.GetButton("Jump1") && name == "Char1" || Input.GetButton("Jump2") && name == "Char2") {
                jump();
            }

            dashControl();
        }
    }

    private void dashControl() {
        // A null hatBody (the hat has been knocked off) disables dashing entirely.
        if(hatBody) {
                if(mp.GetButtonDown("U") || Input.GetButtonDown("Dash1") && name == "Char1" || Input.GetButtonDown("Dash2") && name == "Char2") {
                    if(!dashing) dashBegin();
                }
            // Releasing the button while charging launches; pressing again while dashing is
            // ignored.
            if(dashBeginning && !(mp.GetButton("U") || Input.GetButton("Dash1") && name == "Char1" || Input.GetButton("Dash2") && name == "Char2")) {
                dashBeginning = false;
                dashBeginEffective();
            }
        }
    }

    private void interruptDash() {
        // Velocity is cut to 30%, and the masses and drags go back to normal play. If dashing is
        // still set, cancelDash then zeroes the velocity outright.
        vX *= 0.3f;
        vY *= 0.3f;
        if(hatBody) {
            hatBody.mass = 20;
            hatBody.angularDrag = 0;
        }
        rig.mass = 400;
        headBody.angularDrag = 0;
        rig.drag = 0;
        headJoint.useSpring = true;
        cancelDash();
        // The body collider comes back on and the hat's attack collider goes off, reversing
        // dashBeginEffective.
        collider.enabled = true;
        if(hatBody) getCollider("attackCollision").enabled = false;
        animLeftArm.Play("idle");
        animRightArm.Play("idle");
        legAnim.Play("idle");
    }
    private void endPlaceTrap() {
        pup.SetUpdate(null, "installTrap");
        transform.FindChild("collectorCollision").GetComponent<Collider>().enabled = true;
    }
    protected override void onLand(Collision collisionInfo,Vector3 normal) {
        // The first landing after realStart gives a large camera shake and sound.
        if(firstLanding) {
            firstLanding = false;
            GameMaster.camShaker.shock(40,8f,15,7,0.5f);
            AudioController.Play("start_landing");
        }
        // Touching ground during the launch (not the charge) ends the dash as a surface impact;
        // any other landing refunds the air dashes.
        if(!dashBeginning && dashing) {
            interruptDashOnHit(true);
            GameMaster.camShaker.shock(5,0f,3,8,0.5f);
        } else numDashes = 0;
        base.onLand(collisionInfo, normal);
    }

    private void dashBegin() {
        // Charge stage: arms and legs switch animation, and the ring shrinks from 1.6 to 0.3 while
        // focusLevel tweens from 0 to 1 over 0.7. On completion flashChar signals full charge.
        legAnim.Play("charge");
        animLeftArm.Play("dash");
        animRightArm.Play("dash");
        dashBeginning = true;
        dashing2 = true;
        dashCooldown = 0;
        canDash = false;
        AudioController.Play("Dash");
        currentAnim = "idle";
        dashing = true;
        currentAnim = "dash";
        focusLevel = 0;
        focusRing.gameObject.SetActive(true);
        Vector3 ringPosition = headSpr.transform.position;
        ringPosition.z -= 10;
        focusRing.transform.position = ringPosition;
        focusRing.transform.localScale = new Vector3(1.6f,1.6f,1);
        pup.Tween(focusRing.transform,0.7f,new TweenParms().Prop("localScale",new Vector3(0.3f,0.3f,1)).Ease(EaseType.EaseInQuad).OnComplete(flashChar).OnUpdate(stayRotate),"focus2");
        ColorUnifier ringColor = focusRing.GetComponent<ColorUnifier>();
        ringColor.color = new Color(0,0,0,0);
        pup.Tween(ringColor,0.7f,new TweenParms().Prop("color",new Color(0,0,0,0.7f)).Ease(EaseType.EaseInCubic),"focus3");
        pup.Tween(this,0.7f,new TweenParms().Prop("focusLevel",1),"focus");
        Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
        HingeJoint[] joints = GetComponentsInChildren<HingeJoint>();
        foreach(HingeJoint a in joints) {
            a.useSpring = false;
        }
        // The dictionary is rebuilt on each charge so the restore in dashBeginEffective matches
        // exactly the bodies seen here.
        drags = new Dictionary<Rigidbody,Vector2>();
        physicsAffected = false;
        foreach(Rigidbody a in rigs) {
            Vector2 b = new Vector2(a.drag,a.angularDrag);
            drags[a] = b;
            // Joint springs are off and all drags set to 10 so the ragdoll goes limp and slow;
            // physicsAffected is off until launch.
            a.angularDrag = a.drag = 10;
        }
        // dashBeginUpdate now runs instead of update, so walking, jumping, stun and cooldown stop
        // during the charge.
        pup.SetUpdate(dashBeginUpdate,"mainUpdate");
    }

    private void stayRotate() {
        // The ring is kept on the head, 10 units nearer in z; its needles turn 4, 8 and 16 degrees
        // per tween step.
        Vector3 ringPosition = headSpr.transform.position;
        ringPosition.z -= 10;
        focusRing.position = ringPosition;
        aiguille1.Rotate(new Vector3(0,0,4));
        aiguille2.Rotate(new Vector3(0,0,8));
        aiguille3.Rotate(new Vector3(0,0,16));
    }

    private void flashChar() {
        // The full charge flashes the body gray and fades it to black twice, the second time after
        // a delay of 5 via flashChar2.
        AudioController.Play("Clanck_Full_Charge");
        focusRing.gameObject.SetActive(false);
        ColorUnifier c = GetComponent<ColorUnifier>();
        c.color = new Color(0.5f,0.5f,0.5f,1);
        pup.Tween(c,0.2f,new TweenParms().Prop("color",new Color(0,0,0,1)).Ease(EaseType.EaseOutCirc),"focus4");
        pup.WaitToDo(flashChar2,5);
    }

    private void flashChar2() {
        ColorUnifier c = GetComponent<ColorUnifier>();
        c.color = new Color(0.5f,0.5f,0.5f,1);
        pup.Tween(c,0.2f,new TweenParms().Prop("color",new Color(0,0,0,1)).Ease(EaseType.EaseOutCirc),"focus4");
    }

    private void dashBeginUpdate() {

        // Speed decays 10% per tick while charging: 20 becomes 18, then 16.2.
        vX *= 0.9f;
        vY *= 0.9f;
        // If the hat was lost mid-charge, the dash is aborted.
        if(!hatBody) {
            interruptDash();
        }
        dashControl();
        base.update();
        updateShadow();
    }

    protected override void onWall(Collision collisionInfo,Vector3 normal) {
        if(!dashBeginning && dashing) {
            // It counts as a surface impact only if the struck collider is on the "levelCollision"
            // layer; anything else takes the non-surface branch.
            interruptDashOnHit(LayerMask.LayerToName(collisionInfo.collider.gameObject.layer) == "levelCollision");
            GameMaster.camShaker.shock(5,0f,3,8,0.5f);
        }
        base.onWall(collisionInfo, normal);
    }

    private void checkForBonus(Collision collisionInfo) {
    }

    private void interruptDashOnHit(bool onWall = false) {
        // The impact sound depends on the kind of hit. The jump counter is reset so the jump()
        // below is allowed.
        if(!onWall) {
            AudioController.Play("Dash_Impact");
        } else {
            AudioController.Play("dashImpactGround");
        }
        pup.SetUpdate(null, "checkIfDashDiffDir");
        pup.CancelWaitToDo("dashing");
        curNumJumps = 0;
        // A non-surface hit restores physics and update at once. A surface hit clears the dash
        // velocity and schedules unDashOnwall under the "dashing" key.
        if(!onWall) {
            physicsAffected = true;
            pup.SetUpdate(update, "mainUpdate");
        } else {
            dashVX = dashVY = 0;
            pup.WaitToDo(unDashOnwall,6,"dashing");
        }
        pup.SetUpdate(null, "checkDashUndoPatch");
        // jump() runs before interruptDash, so the 30% damping in interruptDash scales whatever
        // velocity the jump left.
        jump();
        interruptDash();
    }

    
    private void unDashOnwall() {
        physicsAffected = true;
        pup.SetUpdate(update, "mainUpdate");
    }
    

    protected override void onCeiling(Collision collisionInfo,Vector3 normal) {
        // Unlike onWall and onLand, the base handler runs before the dash check here.
        base.onCeiling(collisionInfo, normal);
        if(!dashBeginning && dashing) {
            interruptDashOnHit(true);
            GameMaster.camShaker.shock(5,0f,3,8,0.5f);
        }
    }

    private void dashBeginEffective() {
        Vector3 dashStart = transform.position;
        // A grounded start is lifted 2 units before launch.
        if(onGround)
            dashStart.y += 2;
        if(hatBody) {
            getCollider("attackCollision").enabled = true;
        }
        legAnim.Play("dashing");
        AudioController.Play("Dashing");  
        physicsAffected = true;
        Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
        HingeJoint[] joints = GetComponentsInChildren<HingeJoint>();
        // Killing the focus tween freezes focusLevel at its charge progress; a half charge gives
        // dashSpeed 10 + 50 * 0.5 = 35.
        pup.GetTween("focus2").Kill();
        pup.GetTween("focus3").Kill();
        focusRing.gameObject.SetActive(false);
        foreach(HingeJoint a in joints) {
            a.useSpring = true;
        }
        // Drags come back from the dictionary saved in dashBegin and springs are restored for the
        // flight.
        foreach(Rigidbody a in rigs) {
            a.angularDrag = drags[a].y;
            a.drag = drags[a].x;
        }
        forceUnground();
        numDashes++;
        dashing2 = false;
        Vector2 speeds = dashAxis = getDashAxis();

        pup.GetTween("focus").Kill();

        dashSpeed = 10 + dashSpeedDep * focusLevel;

        dashVX = speeds.x * dashSpeed;
        dashVY = speeds.y * dashSpeed;
        // The body jumps one full dash step at once: with speed 35 and the hat pointing straight
        // up, it moves 35 units up.
        dashStart.x += dashVX;
        dashStart.y += dashVY;
        transform.position = dashStart;
        pup.SetUpdate(dashUpdate,"mainUpdate");
        if(hatBody) {
            // A very heavy hat and huge head angular drag lock the head's orientation, and with it
            // the dash direction. The light body (mass 10, drag 4) is pulled along, with its own
            // collider off and the hat's attack collider on.
            hatBody.mass = 2000;
            hatBody.angularDrag = 10000000;
        }
        rig.mass = 10;
        rig.drag = 4;
        headBody.angularVelocity = new Vector3();
        headBody.angularDrag = 100000000;
        headJoint.useSpring = false;
        collider.enabled = false;
    }

    private Vector2 getDashAxis() {
        // The hat's up vector is dropped to 2D and normalized, so tilting the hat steers the dash
        // on every tick.
        Vector2 speeds = hat.up;
        speeds.Normalize();
        return speeds;
    }
    private void dashUpdate() {

        Vector2 speeds = dashAxis = getDashAxis();
        dashVX = speeds.x * dashSpeed;
        dashVY = speeds.y * dashSpeed;
        if(hatBody)
            hatBody.velocity = new Vector3(dashVX * 60,dashVY * 60,0);
        vX = dashVX * 0.9f;
        vY = dashVY * 0.9f;
        dashSpeed *= 0.95f;
        // A dash ends once dashSpeed falls below 5 (see dashSpeed for the tick count).
        if(dashSpeed < 5) {
            interruptDash();
        }
        if(Mathf.Sqrt(vX * vX + vY * vY) > 18) {
            dashVX *= 0.98f;
            dashVY *= 0.98f;
        }
        // From the second launch tick onward canDash is set again.
        if(dashCooldown++ > 0) {

            canDash = true;
        }

        dashControl();
        // Holding jump during the launch ends it and jumps, with the jump counter reset first.
        if(mp.GetButton("O") || Input.GetButton("Jump1") && name == "Char1" || Input.GetButton("Jump2") && name == "Char2") {
            curNumJumps = 0;
            interruptDash();
            jump();
        }
        updateShadow();
    }

    protected override float goSpeed(float speed) {
        // Pushing against the current motion is boosted 1.75 times: input -1 while moving right
        // becomes -1.75.
        if((speed > 0) != vX > 0) speed *= 1.75f;

        return base.goSpeed(speed);
    }

    protected override void attackCollision(CollisionInfo inf) {
        if(inf.toucher.gameObject != gameObject) {
            base.attackCollision(inf);
        }
    }

    protected void collectorCollision(CollisionInfo inf) {
    }


    protected override void weakCollision(CollisionInfo inf) {
        // Hits are ignored after the round ends, while invincible, or from this character's own
        // parts.
        if(!GameHelper.finishedGame && !isInvincible && inf.toucher.gameObject != gameObject) {
            isInvincible = true;
            numHurt++;
            // The hat's motion is captured now, scaled up, because the hat's Rigidbody is replaced
            // later.
            angularSpeed = hat.rigidbody.angularVelocity * 1.5f;
            speeds = hat.rigidbody.velocity * 2;
            // The outcome is decided after a delay of 1, letting a simultaneous hit on the other
            // character also count; numHurt is cleared after 3.
            pup.WaitToDo(weakCollision2,1);
            pup.WaitToDo(weakCollision3,3);

            base.weakCollision(inf);
        }
    }

    private void weakCollision3() {
        numHurt = 0;
    }

    private void weakCollision2() {
        // A single hit ends the round: the hat's joints, attacker and detector are removed and it
        // is detached to fall freely.
        if(numHurt < 2) {
            GameHelper.finishedGame = true;
            AudioController.Play("gentleman_hurt");
            Destroy(hat.hingeJoint);
            
            Destroy(hat.FindChild("attacker").gameObject);
            Destroy(hat.FindChild("dashDetector").gameObject);

            FixedJoint[] fixedJoints = hat.GetComponents<FixedJoint>();
            for(int i = 0;i < fixedJoints.Length;i++) {
                Destroy(fixedJoints[i]);
            }
            Destroy(hat.rigidbody);
            // Unity destroys components at the end of the frame, so the new Rigidbody is added
            // after a delay. It gets the captured motion and is limited to the XY plane and z
            // rotation.
            pup.WaitToDo(() => {
                hat.gameObject.AddComponent<Rigidbody>();
                Rigidbody looseHat = hat.rigidbody;
                looseHat.angularVelocity = angularSpeed;
                looseHat.velocity = speeds;
                looseHat.useGravity = true;
                looseHat.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
                hat.collider.material = phys;
            },1);
            // The winner is the other player as a 0-based index: a hit on player 2 gives index 0.
            int winner = mp.myPlayer == 2 ? 0 : 1;
            if(winner == 0) {
                UI.getItem("wins1_symb").GetComponent<tk2dSprite>().SetSprite("wins1");
            } else {
                UI.getItem("wins1_symb").GetComponent<tk2dSprite>().SetSprite("wins2");
            }
            GameHelper.points[winner]++;
            // After 30 the UI shows both scores and the debrief page; after 90 weakCollision4
            // finishes the game.
            pup.WaitToDo(() => {
                UI.getItem("pointsChar1").GetComponent<PucksCollection>().val = GameHelper.points[0];
                UI.getItem("pointsChar2").GetComponent<PucksCollection>().val = GameHelper.points[1];
                UI.getPage("sc_debrief").show(false,false);
                dingding();
            }, 30);
            hat.GetComponent<tk2dSpriteAnimator>().Play("hurt");
            headBody.GetComponent<tk2dSpriteAnimator>().Play("hurt");
            hat.parent = transform.parent;
            pup.WaitToDo(weakCollision4,90);
            // Clearing hatBody disables dashControl and makes dashBeginUpdate abort any charge.
            hatBody = null;

            Transform targetTransform;
            if(name == "Char1")
                targetTransform = GameObject.Find("Char2").transform;
            else targetTransform = GameObject.Find("Char1").transform;

            // The impact effect spawns at the opponent's attacker, 100 units nearer in z.
            Vector3 impactPosition = targetTransform.FindChild("Head/hat/attacker").position;
            impactPosition.z -= 100;
            GameObject impact = Pooled.instantiate("smack");
            impact.transform.position = impactPosition;
            impact.GetComponent<Smack>().init2();
        } else {
            // A clash gives 60 of invincibility with blinking instead of ending the round.
            isInvincible = true;
            blink.Blink(60,2);
            pup.WaitToDo(unInvincible,60);
            AudioController.Play("hit_clash");
        }
    }

    void dingding() {
        AudioController.Play("ding_ding_round");
    }

    private void weakCollision4() {
        GameMaster.helper.finishGame(mp.myPlayer);
    }

    private void getBlownAway(MonoBehaviour toucher) {
        // A stun already running is not restarted. The body is flung at 44 directly away from the
        // toucher: a toucher to the left gives (44, 0).
        if(!stunned)
            stunFor(20);
        Vector3 otherPosition = toucher.transform.position;
        Vector3 myPosition = transform.position;

        Vector2 speeds = ((Vector2)(myPosition - otherPosition)).normalized * 44;
        vX = speeds.x;
        vY = speeds.y;
        forceUnground();
    }

    private void onHitByPlayer(Vector2 impactSpeeds,Vector2 impactComingFrom,MainChar hitter) {
        // A dashing character shrugs off the hit and only loses its dashing flag.
        if(dashing) {
            dashing = false;
            return;
        }
        vX *= 0.3f;
        vY *= 0.3f;
        Vector2 diff = impactComingFrom - (Vector2)transform.position;
        cancelDash();
        diff.Normalize();
        impactSpeeds.Normalize();
        // The knock direction is the impact direction minus the direction toward its source. An
        // impact (1, 0) from a source to the left gives (2, 0), normalized to a push right at 26.
        impactSpeeds -= diff;
        impactSpeeds.Normalize();
        vX += impactSpeeds.x * 26;
        vY += impactSpeeds.y * 26;
        // With little vertical speed (|vY| under about 4.7), the body is popped off the ground by
        // 11.
        if(vY * vY < 22) {
            forceUnground();
            vY += 11;
        }
        this.hitter = hitter;

    }

    private void onTouchedTrap() {

    }

    public void stunFor(int time) {
        stunned = true;
        timeStun = time;
        isInvincible = true;
        GetComponent<BlinkingFlashInvisible>().Blink(100,2);
        // Invincibility is lifted after 100 by the static PuppetMaster, not this instance's pup.
        PuppetMaster.WaitToDo(unInvincible,100,ActiveState.Generic);
    }
    private void cancelDash() {
        pup.SetUpdate(null, "checkIfDashDiffDir");
        // Only a live dash stops the body dead and sets the cooldown to 23, so with the
        // pre-increment check canDash returns on the fourth update.
        if(dashing) {
            vX = vY = 0;
            canDash = false;
            dashCooldown = 23;
        }
        dashing = false;
        pup.CancelWaitToDo("dashing");
        // Physics and the normal update routine are always restored, even when not dashing.
        physicsAffected = true;
        pup.SetUpdate(update,"mainUpdate");
    }
    protected void unstun() {
        stunned = false;
        hitter = null;
    }
    public void canPressNow() {
        canPress = true;
        if(lastPressedTime < 5)
            jump();
    }

    public override void jump() {
        // Any jump first cancels a dash.
        if(dashing)
            cancelDash();
        base.jump();
    }
    protected override void beginJump() {
        AudioController.Play("Jump");
        // A jump refunds the air dashes.
        numDashes = 0;
        base.beginJump();
    }
    private void unInvincible() {
        isInvincible = false;
    }

    private void givePoints(int pointsLost,MainChar killer) {
        killer.points += pointsLost;
    }

    internal void setPlayer(int player) {
        // myPlayer is set before start() so its font lookup uses it; start has no effect after the
        // first call.
        GetComponent<MultiPlayerInterface>().myPlayer = player;
        player--;
        start();
    }

    public void wakeUp() {
        anim.Play("wakeUp");
    }

    public void backToSleep() {
        anim.Play("backToSleep");
    }

    /// <summary>
    /// DashUp and DashDown optionally move the body to x = target, then start a charge; -1000
    /// leaves the position alone.
    /// </summary>
    public void DashUp(float target = -1000) {
        dashAxis = new Vector2(0,1);
        DashFromAxis(target);
    }

    public void DashDown(float target = -1000) {
        dashAxis = new Vector2(0,-1);
        DashFromAxis(target);
    }

    public void resetUI(bool toSleepyState = false) {
        // Unless going to sleep, a dash is ended as a non-surface hit and the body stopped.
        if(!toSleepyState) {
            if(dashing) {
                interruptDashOnHit(false);
            }
            vX = vY = 0;
        }
    }

    public void JumpUI(float target = -1000) {
        // With no target, the current x is used. jumpControlUI then calls jump on every tick until
        // unJump removes it after 5.
        if(target == -1000) target = transform.position.x;
        jumpTarget = target;
        pup.SetUpdate(jumpControlUI,"jumpControl");
        pup.WaitToDo(unJump,5);
    }

    private float checkTarget() {
        Vector3 myPosition = transform.position;

        // The distance is scaled by 0.013 with a dead zone: under about 15 units gives 0, up to
        // about 46 gives ±0.2, and beyond that it is clamped to ±1 (30 units to the right gives
        // 0.39, so 0.2).
        float xWant = (jumpTarget - myPosition.x) * 0.013f;
        if(jumpTarget == -1000) {
            xWant = 0;
        }
        float abs = Mathf.Abs(xWant);
        if(abs < 0.2f) xWant = 0;
        else if(abs < 0.6f) {
            if(xWant > 0) xWant = 0.2f;
            else xWant = -0.2f;
        }
        return Mathf.Clamp(xWant,-1,1);
    }
    
    private void unJump() {
        pup.SetUpdate(null,"jumpControl");
    }
    private void jumpControlUI() {
        jump();
    }
    
    private void DashFromAxis(float target = -1000) {
        if(target != -1000) {
            Vector3 current = transform.position;
            transform.position = new Vector3(target,current.y,current.z);
        }
        dashBegin();
    }

    protected override void onLookStraight() {
        // Body, head and legs are unmirrored and the legs shifted to their facing offset;
        // onLookStraightNot mirrors x with its own offset.
        Vector3 legPosition, facing = new Vector3(1,1);
        legSpr.scale = facing;
        
        spr.scale = headSpr.scale = facing;
        legPosition = legSpr.transform.localPosition;
        legPosition.x = -2.744995f;
        legSpr.transform.localPosition = legPosition;
    }

    protected override void onLookStraightNot() {
        Vector3 legPosition, facing = new Vector3(-1,1);
        legSpr.scale = facing;
        spr.scale = headSpr.scale = facing;
        legPosition = legSpr.transform.localPosition;
        legPosition.x = 2.363815f;
        legSpr.transform.localPosition = legPosition;
    }

    internal void hideDashLine() {
    }
}
