/*
 * Chase camera for the player's car. Each FixedUpdate it damps toward a position behind the
 * player, looks at a point ahead that depends on speed, rolls with the player's angleDelta, then
 * adds shake. Drift events swap the preference mode, and high-speed and booster events set the
 * shake target. Boost warm-up drives an approach offset, and boosts tween a distance-damp
 * multiplier through iTween. Collisions with traffic or HUV layers punch the camera. A console
 * glow command adjusts the Glow11 component, and Start needs PlayerStock and a Geometry child
 * before the first update.
 */
using UnityEngine;
using System.Collections;
using RALNEZO;
using RALNEZO.Console;
using Glow11;

namespace RALNEZO
{
    public class CameraControl2: MonoBehaviour, EventManager.IHandler
    {
        string punchCameraTween = "PunchCamera";
        /// <summary>
        /// Reused for every punch; cleared before each use.
        /// </summary>
        Hashtable punchTween = new Hashtable();

        /// <summary>
        /// Current mode from Pref.Inst.cam; drift events swap it between normal and drift, changing
        /// position, look, roll and shake settings at once.
        /// </summary>
        CameraPref.Mode param;

        Transform playerTx;
        Transform playerMeshTx;

        /// <summary>
        /// Carried across frames: CalcOriginalPos damps from last frame's value, so InitPos must
        /// set it before the first FixedUpdate.
        /// </summary>
        Vector3 originalPos;
        Vector3 curForward;

        float rollTarget;
        float curRoll;

        /// <summary>
        /// Integrated in FixedUpdate and clamped to 0..maxOffset, then subtracted from the follow
        /// distance, so a positive speed pulls the camera closer.
        /// </summary>
        public float approachOnBoostWarmup;
        public float approachOnBoostWarmupSpeed;

        /// <summary>
        /// Shake stays targeted while either flag is set; each leave event zeroes the target only
        /// when the other flag is clear.
        /// </summary>
        bool isInHighSpeed;
        bool isInBooster;

        float shakeTarget;
        float curShake;
        Vector3 shakeDelta = Vector3.zero;

        void Start()
        {
            playerTx = PlayerStock.Inst.gameObject.transform;
            // A child named Geometry is required; CalcOriginalPos follows it when followMesh is
            // set.
            playerMeshTx = playerTx.Find("Geometry");
            Evaluation.ASSERT(playerMeshTx);

            param = Pref.Inst.cam.normal;
            InitPos();
        }

        void OnEnable()
        {
            StartDrift.Register(this);
            EndDrift.Register(this);
            HighSpeedEnter.Register(this);
            HighSpeedLeave.Register(this);
            BoostWarmUp.Register(this);
            BoostStart.Register(this);
            BoostEnd.Register(this);
            PlayerCollision.Register(this);
            ConsoleEvent.Register(this);
        }

        void OnDisable()
        {
            StartDrift.Unregister(this);
            EndDrift.Unregister(this);
            HighSpeedEnter.Unregister(this);
            HighSpeedLeave.Unregister(this);
            BoostWarmUp.Unregister(this);
            BoostStart.Unregister(this);
            BoostEnd.Unregister(this);
            PlayerCollision.Unregister(this);
            ConsoleEvent.Unregister(this);

            // Named tweens are stopped so iTween does not keep calling back into a disabled
            // camera.
            iTween.StopByName(this.punchCameraTween);

            iTween.StopByName(this.boosterDampMultiTween);
        }

        void OnApplicationQuit()
        {
            iTween.StopByName(this.punchCameraTween);

            iTween.StopByName(this.boosterDampMultiTween);
        }

        void OnDestroy()
        {
            // Unity calls OnDisable before OnDestroy, so the handlers are already unregistered and
            // no boost event reaches the nulled table.
            this.punchTween = null;

            this.boosterdmpTween = null;
        }


        public void OnEvent(IEvent iEvent)
        {
            System.Type type = iEvent.GetType();

            if (type == typeof(StartDrift))
            {
                OnStartDrift();
            }
            else if (type == typeof(EndDrift))
            {
                OnEndDrift();
            }
            else if (type == typeof(HighSpeedEnter))
            {
                OnHighSpeedEnter();
            }
            else if (type == typeof(HighSpeedLeave))
            {
                OnHighSpeedLeave();
            }
            else if (iEvent is BoostWarmUp)
            {
                OnBoostWarmup();
            }
            else if (type == typeof(BoostStart))
            {
                OnBoostStart();
            }
            else if (type == typeof(BoostEnd))
            {
                OnBoostEnd();
            }
            else if (type == typeof(PlayerCollision))
            {
                PlayerCollision evt = iEvent as PlayerCollision;
                OnPlayerCollision(evt.col, evt.colState, evt.drift);
            }
            else if ( type == typeof(ConsoleEvent) )
            {
                ConsoleEvent evt = iEvent as ConsoleEvent;
                // Only typed commands are processed; other console actions are ignored.
                if( evt.consoleType != Define.ConsoleAction.CommandInput)
                {
                    return;
                }
                ProcessConsoleCommand(evt.command, evt.args);
            }
            else
            {
                Evaluation.ASSERT(false);
            }
        }

        public void OnStartDrift()
        {
            this.param = Pref.Inst.cam.drift;
        }

        public void OnEndDrift()
        {
            this.param = Pref.Inst.cam.normal;
        }

        public void OnHighSpeedEnter()
        {
            // If the current mode does not shake at high speed, the flag stays false, so a later
            // mode change alone starts no shake.
            if (false == this.param.shake.onHighSpeed)
            {
                return;
            }

            this.isInHighSpeed = true;

            this.shakeTarget = this.param.shake.maxShake;
        }

        public void OnHighSpeedLeave()
        {
            this.isInHighSpeed = false;

            if( false == this.isInBooster)
            {
                this.shakeTarget = 0;
            }
        }

        public void OnBoostWarmup()
        {
            this.approachOnBoostWarmupSpeed = Pref.Inst.cam.boosterWarmup.forwardSpeed;
        }


        public void OnBoostStart()
        {
            // The approach speed is switched even when this mode has booster shake disabled and
            // the method returns early.
            this.approachOnBoostWarmupSpeed = Pref.Inst.cam.boosterWarmup.backwardSpeed;

            if (false == this.param.shake.onBooster)
            {
                return;
            }

            this.isInBooster = true;
            this.shakeTarget = this.param.shake.maxShake;

            iTween.StopByName(this.boosterDampMultiTween);
            this.boosterdmpTween.Clear();
            this.boosterdmpTween.Add(iTweenKey.name, this.boosterDampMultiTween);
            // Tweening from the current multiplier avoids a jump when a BoostEnd tween is
            // interrupted; each value is delivered by method name to OnTweenBoosterDampMulti.
            this.boosterdmpTween.Add(iTweenKey.from, this.boosterDampMulti);
            this.boosterdmpTween.Add(iTweenKey.to, Pref.Inst.cam.boosterDampMult);
            this.boosterdmpTween.Add(iTweenKey.time, 1f);
            this.boosterdmpTween.Add(iTweenKey.onupdate, this.boosterDampMultiCallback);
            iTween.ValueTo(this.gameObject, this.boosterdmpTween);
        }

        string boosterDampMultiTween = "boosterDampMulti";
        string boosterDampMultiCallback = "OnTweenBoosterDampMulti";
        Hashtable boosterdmpTween = new Hashtable();
        /// <summary>
        /// Scales the distance damp in CalcOriginalPos; 1 outside boosts.
        /// </summary>
        float boosterDampMulti = 1f;
        public void OnTweenBoosterDampMulti(float v)
        {
            this.boosterDampMulti = v;
        }

        public void OnBoostEnd()
        {
            this.isInBooster = false;

            if (false == this.isInHighSpeed)
            {
                this.shakeTarget = 0;
            }

            iTween.StopByName(this.boosterDampMultiTween);
            this.boosterdmpTween.Clear();
            this.boosterdmpTween.Add(iTweenKey.name, this.boosterDampMultiTween);
            this.boosterdmpTween.Add(iTweenKey.from, this.boosterDampMulti);
            // Always tweened back to 1, even if the boost start returned before tweening.
            this.boosterdmpTween.Add(iTweenKey.to, 1f);
            this.boosterdmpTween.Add(iTweenKey.time, 1f);
            this.boosterdmpTween.Add(iTweenKey.onupdate, this.boosterDampMultiCallback);
            iTween.ValueTo(this.gameObject, this.boosterdmpTween);
        }

        public void OnPlayerCollision(GameObject colObj, Define.ColState colState, bool drift)
        {
            if ( colState != Define.ColState.Enter)
            {
                return;
            }

            bool skipSFX = false;
            // Drifting or having Shield or SkidRush active suppresses the punch.
            if (drift || PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.Shield) || PlayerAbilityWrapper.IsExist(RALNEZO.Ability.Type.SkidRush))
            {
                skipSFX = true;
            }
            if( skipSFX)
            {
                return;
            }

            int colLayer = colObj.layer;
            int trafficLayer = MonoSingletonUndying<Layers>.Inst.trafficLayer;
            int HUVLayer = MonoSingletonUndying<Layers>.Inst.HUVLayer;
            int grLayer = MonoSingletonUndying<Layers>.Inst.guardRailLayer;

            Vector3 punchPower = Random.onUnitSphere * 0.5f;
            // Only traffic and HUV layers get past these checks; guard rails and everything else
            // return.
            if (trafficLayer != colLayer && HUVLayer != colLayer && grLayer != colLayer)
            {
                return;
            }

            if (trafficLayer != colLayer && HUVLayer != colLayer)
            {
                return;
            }

            // A unit vector scaled twice by 0.5 gives a local punch of length 0.25 lasting 1
            // second; a running punch is stopped first.
            punchPower *= 0.5f;

            iTween.StopByName(this.punchCameraTween);

            this.punchTween.Clear();
            this.punchTween.Add(iTweenKey.name, this.punchCameraTween);
            this.punchTween.Add(iTweenKey.amount, punchPower);
            this.punchTween.Add(iTweenKey.islocal, true);
            this.punchTween.Add(iTweenKey.time, 1f);
            iTween.PunchPosition(this.gameObject, this.punchTween);
        }

        void FixedUpdate()
        {
            // In FixedUpdate Time.deltaTime is the fixed step. Example: speed 5 and maxOffset 2
            // reach the cap after 0.4 seconds.
            this.approachOnBoostWarmup += (this.approachOnBoostWarmupSpeed * Time.deltaTime);
            this.approachOnBoostWarmup = Mathf.Max(0.0f, Mathf.Min(this.approachOnBoostWarmup, Pref.Inst.cam.boosterWarmup.maxOffset));

            originalPos = CalcOriginalPos();

            PlayerStock p = PlayerStock.Inst;

            rollTarget = p.angleDelta;
            rollTarget *= this.param.roll.amplification;
            // Example: angleDelta 10, amplification 0.5 and maxRoll 3 clamp the target to 3;
            // curRoll then eases toward it by damp times the step each update.
            rollTarget = Mathf.Clamp(rollTarget, -this.param.roll.maxRoll, this.param.roll.maxRoll);
            curRoll = Mathf.Lerp(curRoll, rollTarget, this.param.roll.damp * Time.deltaTime);

            // The camera is placed and aimed from the unshaken position, then shake only moves it,
            // so shake does not alter the look direction.
            transform.position = originalPos;
            transform.LookAt(CalcLookAt(), playerTx.up);
            transform.Rotate(transform.forward, this.curRoll, Space.World);
            transform.position = Shake();
        }

        void InitPos()
        {
            CameraPref.Mode.Position pref = this.param.pos;
            
            float height = pref.height + PlayerStock.Inst.bounds.max.y;
            float distance = pref.distance;

            Vector3 init = new Vector3(0, height, -distance);
            // This is a direction only, not a position. The first CalcOriginalPos call moves the
            // camera next to the player, starting from this offset; CalcOriginalPos reads the
            // height as absolute.
            init = playerTx.TransformDirection(init);
            init.y += playerTx.position.y;

            this.originalPos = init;
            this.curForward = playerTx.forward;
        }

        Vector3 CalcOriginalPos()
        {
            Transform trs = this.playerTx;
            CameraPref cam = Pref.Inst.cam;
            CameraPref.Mode.Position pref = this.param.pos;

            if( cam.followMesh)
            {
                trs = this.playerMeshTx;
            }

            // height
            float originHeight = this.originalPos.y - trs.position.y;
            float height = (pref.height + PlayerStock.Inst.bounds.max.y);
            float height2 = Mathf.Lerp(originHeight, height, pref.heightDamp * Time.deltaTime);

            // distance
            //xz
            Vector2 pTxPos = new Vector2(trs.position.x, trs.position.z);
            Vector2 cTxPos = new Vector2(this.originalPos.x, this.originalPos.z);
            float inDist = Vector2.Distance(cTxPos, pTxPos);

            float inDist2 = pref.distance - this.approachOnBoostWarmup;
            float inDist3 = this.boosterDampMulti * pref.distanceDamp;

            // Lerp clamps its factor to 0..1, so a rate times step of 1 or more snaps to the
            // target. Example: current 10, target 8, rate 2, step 0.02 gives 9.92.
            float inDist4 = Mathf.Lerp( inDist, inDist2, inDist3 * Time.deltaTime);
            this.curForward = Vector3.Lerp(this.curForward, trs.forward, cam.rotateDamp * Time.deltaTime);

            Vector3 playerInvFwd = this.curForward * -inDist4;
            // The height is relative here, added to the player position on the next line.
            playerInvFwd.y = height2;
            playerInvFwd += trs.position;

            this.originalPos = playerInvFwd;

            return this.originalPos;
        }

        Vector3 CalcLookAt()
        {
            float fastestSpeed = Utility.KMH2MSec(this.param.look.fastestKM);

            float speed;
            speed = PlayerStock.Inst.curSpeed;

            // Speed is capped at the fastest speed, so speedPercent reaches at most 1; Slerp also
            // clamps its factor.
            speed = Mathf.Min(speed, fastestSpeed);

            float speedPercent = speed / fastestSpeed;

            float height = PlayerStock.Inst.bounds.max.y;
            Vector3 slowOffset = Vector3.zero;
            slowOffset.z = this.param.look.slowest.distance;
            slowOffset.y = this.param.look.slowest.height + height;

            Vector3 fastOffset = Vector3.zero;
            fastOffset.z = this.param.look.fastest.distance;
            fastOffset.y = this.param.look.fastest.height + height;

            Vector3 offset = Vector3.Slerp(slowOffset, fastOffset, speedPercent);

            // mPrevLook starts at zero, so the look point eases out from the player's position
            // over the first updates.
            offset = Vector3.Lerp( this.mPrevLook, offset, this.param.look.damp * Time.deltaTime);
            this.mPrevLook = offset;

            // Offsets are in the player's local space, so forward and height follow the car's
            // orientation.
            offset = playerTx.TransformDirection(offset);
            return playerTx.position + offset;
        }

        Vector3 mPrevLook = Vector3.zero;

        Vector3 Shake()
        {
            // curShake moves toward the target at damp units per second and is the per-axis limit
            // for shakeDelta.
            this.curShake = Mathf.MoveTowards(this.curShake, this.shakeTarget, this.param.shake.damp * Time.deltaTime);
            Vector3 input = Vector3.zero;
            if (isInBooster || isInHighSpeed)
            {
                float minRandom = -this.param.shake.randLength;
                float maxRandom = this.param.shake.randLength;
                input.x = Random.Range(minRandom, maxRandom);
                input.y = Random.Range(minRandom, maxRandom);
                input.z = Random.Range(minRandom, maxRandom);
            }

            // shakeDelta is a random walk: steps are added only while boosting or at high speed,
            // and when the target drops to 0 the shrinking clamp pulls it back. Example: limit
            // 0.2, x 0.15 plus 0.1 clamps to 0.2.
            this.shakeDelta += input;

            float minClamp = -this.curShake;
            float maxClamp = this.curShake;
            this.shakeDelta.x = Mathf.Clamp(this.shakeDelta.x, minClamp, maxClamp);
            this.shakeDelta.y = Mathf.Clamp(this.shakeDelta.y, minClamp, maxClamp);
            this.shakeDelta.z = Mathf.Clamp(this.shakeDelta.z, minClamp, maxClamp);

            return this.originalPos + this.shakeDelta;
        }


        void ProcessConsoleCommand(string cmd, string[] args)
        {
            if ("glow" == cmd)
            {
                if (null == args || 0 == args.Length)
                {
                    return;
                }

                // Needs a Glow11 component on this camera object; without it or without an
                // argument the command does nothing.
                Glow11.Glow11 glow = this.gameObject.GetComponent<Glow11.Glow11>();
                if (null == glow)
                {
                    return;
                }
                string arg = args[0];

                if ("off" == arg)
                {
                    glow.enabled = false;

                    ConsoleManager.OnSucceed(cmd, arg);
                }
                else if ("on" == arg)
                {
                    glow.enabled = true;

                    ConsoleManager.OnSucceed(cmd, arg);
                }
                else if("reusedepth" == arg)
                {
                    glow.reuseDepth = !glow.reuseDepth;

                    ConsoleManager.OnSucceed(cmd, glow.reuseDepth.ToString());
                }
                else if("rerenderresolution" == arg)
                {
                    glow.rerenderResolution = Utility.AdvanceEnum(glow.rerenderResolution);

                    ConsoleManager.OnSucceed(cmd, glow.rerenderResolution.ToString());
                }
                else if("blurmode" == arg)
                {
                    glow.blurMode = Utility.AdvanceEnum(glow.blurMode);

                    ConsoleManager.OnSucceed(cmd, glow.blurMode.ToString());
                }
                else
                {
                    // Unknown arguments return without reporting success.
                    return;
                }
            }
        }
    }
}
