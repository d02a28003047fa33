/*
 * Drives the player car on each fixed step through a swappable worker delegate, and the delegate
 * currently held doubles as the driving state: normal, waiting for a drift zone after an input, or
 * drifting along a predicted path. EventManager events (drift input, entering or leaving zones,
 * collisions, game over) swap that delegate, and also swap two more delegates: one that signals
 * the next drift and one that detects wrong-way driving. DcFixedUpdate runs them in a fixed order,
 * then raises checkpoint and PlayerMoved events and flattens y to zero. Speed, distance, deltas
 * and the current cell live in PlayerStock, which the workers both read and write.
 */
using UnityEngine;
using RALNEZO;

namespace RALNEZO
{
    public class MoveController : DCIngameMonoFast
        , EventManager.IHandler
    {
        /// <summary>
        /// Holds the current state as well as the per-step move; checks such as mWorker ==
        /// PerfectDriftWorker rely on C# delegate equality (same method, same target), so the
        /// Wait*, Failed and drift workers must stay distinct methods even where their bodies
        /// match.
        /// </summary>
        Delegator.VOID mWorker;
        /// <summary>
        /// Toggles between WhileRegularDriving and WhileReverseDriving so EnterReverseDrive is
        /// raised only when the side changes, not on every step.
        /// </summary>
        Delegator.VOID mReverseChecker;

        // セクションチェックが必要なタイミングがあるので
        Delegator.VOID checkNextDrift;

        PlayerStock stock;
        /// <summary>
        /// Reused every drift step; cleared before DriftPath fills it, so values from an earlier
        /// step never leak into the next one.
        /// </summary>
        Zone.Prediction mPredic = default(Zone.Prediction);
        /// <summary>
        /// SmoothDamp velocity state for the drift pull (mDampVel) and the geometry rotation
        /// (mRotDampVel); DoDrift zeroes both so a new drift starts from rest.
        /// </summary>
        Vector3 mDampVel = Vector3.zero;
        Vector3 mRotDampVel = Vector3.zero;
        /// <summary>
        /// Distance to the player track on the previous drift step, used to tell whether the car is
        /// drifting outward or inward; reset to 0 when a drift ends.
        /// </summary>
        float mPrevDistFromLine;
        /// <summary>
        /// Centripetal value is clamped to ±30 and mapped onto a body angle of ±120 degrees; see
        /// the end of DriftWorker.
        /// </summary>
        float mMaxCentraForce = 30.0f;
        float mMaxDriftRot = 120.0f;
        float mMixRatio = 0.7f;   // 上記の角度と最終回転角度を混ぜる

        /// <summary>
        /// Direction that AnimateRotate eases mGeom toward; NormalMove sets it to the body's
        /// forward, and DriftWorker sets it to a blended drift angle.
        /// </summary>
        Vector3 mRotationTarget = Vector3.forward;
        /// <summary>
        /// Debug record only: x is the speed at the peak, y is the peak absolute force, and z is
        /// the last clamped force.
        /// </summary>
        Vector3 logCentralForce = Vector3.zero;

        Transform mGuardLeft;
        Transform mGuardRight;
        /// <summary>
        /// Set by guard-rail collision events and read by KeepInsideTrack on each step.
        /// </summary>
        bool collidingWithGuardRail;
        /// <summary>
        /// Visual child that is rotated separately from the root, so the body can show a drift
        /// angle while the root follows the path.
        /// </summary>
        Transform mGeom;

        /// <summary>
        /// stock must be assigned before the rail prefab is wired, because the GuardRail script
        /// receives it as CarStock.
        /// </summary>
        protected override void DcStart()
        {
            stock = PlayerStock.Inst;
            mWorker = NormalWorker;
            mReverseChecker = WhileRegularDriving;
            checkNextDrift = CheckNextDrift;

            var prefab = MonoSingletonUndying<Loader>.Inst.GetLoadedAsset<GameObject>(
                ABType.Prefab_System, "Prefab/System/GuidRail.prefab");


            var guard = Instantiate(prefab) as GameObject;
            mGuardLeft = guard.transform.FindChild("Left");
            Evaluation.ASSERT(mGuardLeft);

            mGuardRight= guard.transform.FindChild("Right");
            Evaluation.ASSERT(mGuardRight);

            var railScript = guard.GetComponent<GuardRail>();
            railScript.CarStock = stock;
            railScript.Target = this.transform;

            mGeom = transform.Find("Geometry");
            Evaluation.ASSERT(mGeom);
        }

        /// <summary>
        /// Registration mirrors OnDisable exactly; each event type added here must also be removed
        /// there.
        /// </summary>
        void OnEnable()
        {
            EndDrift.Register(this);
            EnterDriftZone.Register(this);
            LeaveDriftZone.Register(this);
            DriftInput.Register(this);
            PlayerCollision.Register(this);
            PlayerPassDriftCP.Register(this);
            GameOver.Register(this);

        }

        void OnDisable()
        {
            EndDrift.Unregister(this);
            EnterDriftZone.Unregister(this);
            LeaveDriftZone.Unregister(this);
            DriftInput.Unregister(this);
            PlayerCollision.Unregister(this);
            PlayerPassDriftCP.Unregister(this);
            GameOver.Unregister(this);
        }

        void FixedUpdate()
        {
            this.fixedUpdate();
        }

        /// <summary>
        /// prevPos is saved before the worker runs, so worldDelta and the debug path lines measure
        /// only this step's motion.
        /// </summary>
        protected override void DcFixedUpdate()
        {
            stock.prevPos = transform.position;
            mWorker();
            checkNextDrift();
            KeepInsideTrack();
            AnimateRotate();
            mReverseChecker();

            double totalMoved = stock.TotalMoved;
            // Fires each step while the distance is at or past the next checkpoint; this method
            // does not advance nextCheckPontPos.
            if (stock.nextCheckPontPos <= totalMoved)
                PlayerPassCheckPoint.EXECUTE();

            var args = PlayerMoved.Instance();
            args.totalMoved = totalMoved;
            args.speed = stock.curSpeed;
            // curPos is taken before y is flattened below, so listeners see the position as moved
            // on this step.
            args.curPos = transform.position;
            args.nextCheckPointIndex = stock.nextCheckPontIndex;
            args.nextCheckPointPos = stock.nextCheckPontPos;
            args.checkPointInterval = MonoSingletonUndying<Pref>.Inst.checkPoint.distance;
            args.Execute();

            var p = transform.position;
            p.y = 0;
            transform.position = p;
        }

        /// <summary>
        /// Dispatches by runtime type; an event type that is registered but not handled here hits
        /// the assert.
        /// </summary>
        public void OnEvent(IEvent iEvent)
        {
            System.Type t = iEvent.GetType();
            if (iEvent is EndDrift)
            {
                OnEndDrift();
            }
            else if (iEvent is EnterDriftZone)
            {
                OnEnterDriftZone();
            }
            else if (iEvent is LeaveDriftZone)
            {
                OnLeaveDriftZone();
            }
            else if (iEvent is PlayerPassDriftCP)
            {
                var evt = iEvent as PlayerPassDriftCP;
                if (evt.isNewConer)
                {
                    OnPlayerPassDriftCP();
                }
            }
            else if (iEvent is DriftInput)
            {
                var evt = iEvent as DriftInput;
                OnDriftInput(evt.input);
            }
            else if (iEvent is PlayerCollision)
            {
                var evt = iEvent as PlayerCollision;

                OnPlayerCollision(evt.col, evt.colState, evt.drift);
            }
            else if (iEvent is GameOver)
            {
                // Destroys only this component; Unity calls OnDisable first, which unregisters
                // every handler.
                Destroy(this);
            }
            else
            {
                Evaluation.ASSERT(false);
            }
        }

        /// <summary>
        /// Zeroing both damp velocities also restarts the geometry easing in AnimateRotate.
        /// </summary>
        public void DoDrift(Delegator.VOID worker)
        {
            mWorker = worker;
            mDampVel = Vector3.zero;
            mRotDampVel = Vector3.zero;

            StartDrift.EXECUTE();
        }

        /// <summary>
        /// The PerfectDrift check must run before mWorker is reset; braking is cleared because
        /// DriftWorker is the only code that sets it.
        /// </summary>
        public void OnEndDrift()
        {
            stock.braking = 0.0f;
            mRotationTarget = Vector3.forward;
            mPrevDistFromLine = 0.0f;
            if (mWorker == this.PerfectDriftWorker)
            {
                PerfectDrift.EXECUTE();
            }

            mWorker = NormalWorker;
        }

        /// <summary>
        /// While the car touches the rail, any sideways distance beyond the distance recorded at
        /// impact is undone. Example: impact 3.0 and now 3.4 give dif 0.4, and the car moves 0.4
        /// along -right.
        /// </summary>
        void KeepInsideTrack()
        {
            if (!collidingWithGuardRail)
            {
                return;
            }

            float dist = stock.cell.DistanceFromCenterLine(stock.transform.position);
            float distOnImpact = stock.distFromCenterLineOnImpact;
            float distABS = Mathf.Abs(dist);
            float distOnImpactABS = Mathf.Abs(distOnImpact);

            // 中央線から遠ざかりそうなら見ない。
            // ゾーンを抜けて Collision.Exit まで吸われていくのを防ぐ
            if (distABS <= distOnImpactABS)
            {
                return;
            }
            Vector3 offset = stock.transform.right;
            // Player から見たセンターが右。
            if (0 < dist)
            {
                offset *= -1.0f;
            }

            float dif = distABS - distOnImpactABS; 
            offset *= dif;
            transform.position += offset;
        }

        /// <summary>
        /// Input is ignored once a drift, including a failed one, is active. Inside a zone
        /// (WaitingAnyDriftWorker) the input acts at once. Otherwise a Wait* state is stored, and
        /// OnEnterDriftZone resolves it later; a later input replaces the stored one. BadDrift
        /// switches worker directly, without DoDrift, so StartDrift is not raised for it.
        /// </summary>
        void OnDriftInput(Define.UserInput input)
        {
            if (mWorker == FailedDriftWorker
                || mWorker == NormalDriftWorker
                || mWorker == PerfectDriftWorker)
            {
                return;
            }

            switch (input)
            {
                case Define.UserInput.BadDrift:
                    if (mWorker != FailedDriftWorker)
                    {
                        if (mWorker == WaitingAnyDriftWorker)
                        {
                            mWorker = FailedDriftWorker;
                        }
                        else
                        {
                            mWorker = WaitFailedDriftWorker;
                        }
                    }
                    break;

                case Define.UserInput.NormalDrift:
                    if (mWorker != NormalDriftWorker)
                    {
                        if (mWorker == WaitingAnyDriftWorker)
                        {
                            DoDrift(NormalDriftWorker);
                        }
                        else
                        {
                            mWorker = WaitNormalDriftWorker;
                        }
                    }
                    break;

                case Define.UserInput.PerfectDrift:
                    if (mWorker != PerfectDriftWorker)
                    {
                        if (mWorker == WaitingAnyDriftWorker)
                        {
                            DoDrift(PerfectDriftWorker);
                        }
                        else
                        {
                            mWorker = WaitPerfectDriftWorker;
                        }
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Any state other than a pending Wait* state becomes WaitingAnyDriftWorker here, and that
        /// includes an active drift.
        /// </summary>
        void OnEnterDriftZone()
        {
            // 方向別になっていたら、次のドリフトゾーンを探しはじめる
            // ドリフトゾーンの後半を接続する時は、
            // プレイヤーのドリフト中は折れ曲がる必要があるので特別処理になってしまう
            if (MonoSingletonUndying<Pref>.Inst.drift.buildTime.splitDriftZoneWithDirection)
            {
                checkNextDrift = CheckNextDrift;
            }
            else
            {
                checkNextDrift = Delegator.DoNothing;
            }

            // 左右の差異は無し

            if (MonoSingletonUndying<Pref>.Inst.debug.autoDrift)
            {
                DoDrift(PerfectDriftWorker);
                return;
            }

            if (mWorker == WaitFailedDriftWorker)
            {
                mWorker = FailedDriftWorker;
            }
            else if (mWorker == WaitNormalDriftWorker)
            {
                DoDrift(NormalDriftWorker);
            }
            else if (mWorker == WaitPerfectDriftWorker)
            {
                DoDrift(PerfectDriftWorker);
            }
            else
            {
                mWorker = WaitingAnyDriftWorker;
            }
        }

        /// <summary>
        /// Re-arms the drift-sign check only in split-by-direction mode, and only for checkpoints
        /// marked as a new corner.
        /// </summary>
        void OnPlayerPassDriftCP()
        {
            // 方向別になっていたら、次のドリフトゾーンを探しはじめる
            // ドリフトゾーンの後半を接続する時は、
            // プレイヤーのドリフト中は折れ曲がる必要があるので特別処理になってしまう
            if (MonoSingletonUndying<Pref>.Inst.drift.buildTime.splitDriftZoneWithDirection)
            {
                checkNextDrift = CheckNextDrift;
            }
        }

        void OnLeaveDriftZone()
        {
            // Raises EndDrift, which this controller also handles, then forces NormalWorker for
            // every state.
            if (mWorker == NormalDriftWorker
                || mWorker == PerfectDriftWorker)
            {
                EndDrift.EXECUTE();
            }

            // 反転の影響をクリアする
            checkNextDrift = CheckNextDrift;

            // フェイル等はクリアする
            mWorker = NormalWorker;
        }


        /// <summary>
        /// Only the guard-rail layer matters. Enter records the baseline distance used by
        /// KeepInsideTrack; Stay keeps the flag set; Exit clears it.
        /// </summary>
        public void OnPlayerCollision(GameObject colObj, Define.ColState colState, bool drift)
        {
            var layer = (colObj).layer;
            int layerGuardRail = MonoSingletonUndying<Layers>.Inst.guardRailLayer;
            if (layerGuardRail != layer)
            {
                return;
            }

            if (colState == Define.ColState.Enter)
            {
                CalcDistFromCenerline();
                collidingWithGuardRail = true;
            }
            else if (colState == Define.ColState.Stay)
            {
                collidingWithGuardRail = true;
            }
            else if (colState == Define.ColState.Exit)
            {
                collidingWithGuardRail = false;
            }
        }

        void CalcDistFromCenerline()
        {
            stock.distFromCenterLineOnImpact
                = stock.cell.DistanceFromCenterLine(stock.transform.position);

            Dev.Draw.Circle(this.stock.transform.position, 0.5f, Color.red, 10.0f);
        }

        // --------------------------- //

        void AnimateRotate()
        {
            // Eases the geometry's forward toward mRotationTarget with a 0.55 s smooth time, and
            // carries the velocity in mRotDampVel across steps.
            var rot = Vector3.SmoothDamp(
                mGeom.forward,
                mRotationTarget,
                ref mRotDampVel,
                0.55f);

            var q = Quaternion.LookRotation(rot, Vector3.up);
            mGeom.rotation = q;
        }

        // --------------------------- //

        void NormalWorker()
        {
            stock.UpdateSpeed();
            NormalMove();
        }

        /// <summary>
        /// Targets the body's forward as it was before this step's turn, so the geometry trails the
        /// body slightly.
        /// </summary>
        void NormalMove()
        {
            Transform tr = stock.transform;

            // ドリフトしていないならボディの回転で回る
            mRotationTarget = tr.forward;

            // When stopped, the deltas are zeroed and nothing moves or turns, so stale values from
            // the previous step are not reused.
            if (stock.curSpeed < float.Epsilon)
            {
                stock.worldDelta = Vector3.zero;
                stock.angleDelta = 0.0f;
                return;
            }

            // 移動計算
            float moveDir = CalcMoveDir();
            Vector3 moveDirNorm = Utility.DirToVector(moveDir);
            float moveDist = stock.curSpeed * Time.deltaTime;
            Vector3 moveDelta = moveDirNorm * moveDist;

            // 总走。距离为速度置根据时间差值结果
            stock.TotalMoved += moveDist;

            // before is the inverse of the old rotation, so after holds only this step's turn;
            // angleDelta is that turn expressed in degrees.
            Quaternion before = Quaternion.Inverse(tr.rotation);
            stock.worldDelta = moveDelta;

            tr.rotation = Utility.DirToQuaternion(moveDirNorm);
            {
                tr.Translate(moveDelta, Space.World);

                if (MonoSingletonUndying<Pref>.Inst.debug.drawPlayerPath)
                {
                    Dev.Draw.Line(stock.prevPos, tr.position, Color.blue, 10);
                    Dev.Draw.Circle(tr.position, 0.05f, Color.green, 10);
                }
            }

            Quaternion after = before * tr.rotation;
            stock.angleDelta = Utility.DirToDegree(after * Vector3.forward);

            stock.posInfo.shiftDist = stock.cell.DistanceFromCenterLine(tr.position);


            // ドリフト中に、車体を進行方向と逆に向けたら、スナップを解除してプレイヤー操作
            CheckWrongWay();
        }

        /// <summary>
        /// If the body points more than 90 degrees away from the center line's forward (a negative
        /// dot product, e.g. -0.2), it snaps onto the center and faces along the line. Nothing
        /// happens when snapping fails.
        /// </summary>
        void CheckWrongWay()
        {
            Vector3 pos;
            Vector3 forward;
            if (!stock.cell.SnapToCenter(transform.position, out pos, out forward))
            {
                return;
            }

            var dot = Vector3.Dot(forward, transform.forward);
            if (dot < 0)
            {
                transform.position = pos;
                transform.LookAt(pos + forward);
            }
        }

        /// <summary>
        /// The four waiting workers and the failed worker drive exactly like NormalWorker; they
        /// differ only as state tags compared by identity elsewhere.
        /// </summary>
        void WaitingAnyDriftWorker()
        {
            NormalWorker();
        }

        void WaitFailedDriftWorker()
        {
            NormalWorker();
        }

        void WaitNormalDriftWorker()
        {
            NormalWorker();
        }

        void WaitPerfectDriftWorker()
        {
            NormalWorker();
        }

        void FailedDriftWorker()
        {
            NormalWorker();
        }

        void NormalDriftWorker()
        {
            DriftWorker();
        }

        void PerfectDriftWorker()
        {
            DriftWorker();
        }

        /// <summary>
        /// Pulls the car toward a point predicted ahead on the drift path, adds the player's own
        /// move, and sets a body angle from turn rate times speed. If no prediction is available it
        /// falls back to NormalMove for that step.
        /// </summary>
        void DriftWorker()
        {
            var drift = MonoSingletonUndying<Pref>.Inst.drift;
            Transform tr = stock.transform;

            // Speed is updated here, so the NormalMove fallback below does not update it a second
            // time; that fallback adds its own distance to TotalMoved.
            stock.UpdateSpeed();

            float moveSpeed = stock.curSpeed;

            if(moveSpeed < float.Epsilon)
            {
                stock.worldDelta = Vector3.zero;
                stock.angleDelta = 0.0f;
                return;
            }
            float moveDist = moveSpeed * UnityEngine.Time.deltaTime;

            mPredic.Clear();

            // 先読み距離計算
            float predicDistance
                = Mathf.Min(drift.predicMaxDist, Mathf.Max(drift.predicMinDist, moveSpeed * drift.predicSec));

            // 先読み地点を計算で求め、そこから現在位置までの仮想体を動かす位置を ④ にする
            if (!MonoSingleton<DriftPath>.Inst.GetNextPosition(predicDistance, ref mPredic))
            {
                NormalMove();
                return;
            }

            stock.TotalMoved += moveDist;

            if (MonoSingletonUndying<Pref>.Inst.debug.drawPridicLine)
            {
                Dev.Draw.Line(tr.position, mPredic.predicPos, UnityEngine.Color.green);
                Dev.Draw.Line(tr.position, mPredic.snapPos, UnityEngine.Color.green);
            }

            // スリップ抑制倍数
            // 0.0f で完全抑制
            float fixSlipRatio = 1.0f;

            // 向き切り替え時間短縮(高速化 = 1を)) 0に近いほどMAX速度
            float fixApproachRatio = 1.0f;

            // 向き修正速度
            float headingSpeed = 1.0f;

            // A growing distance doubles the braking factor and halves the SmoothDamp time, so the
            // pull is harder; a shrinking distance halves the heading turn rate; no change keeps
            // the defaults.
            float currectDist = mPredic.playerTrack.DistanceABS(tr.position);
            if (mPrevDistFromLine < currectDist)
            {
                fixSlipRatio *= 2.0f;
                fixApproachRatio *= 2.0f;
            }
            else
            {
                if (currectDist < mPrevDistFromLine)
                {
                    headingSpeed = 0.5f;
                }
            }
            mPrevDistFromLine = currectDist;

            // 慣性計算
            float massiveSlip
                = Utility.CalcFakeCentrifugalForce(moveSpeed, mPredic.snapDir, mPredic.predicDir);

            // ドリフト中だけは慣性で押し付けられる限界値を設ける
            stock.braking = 0.0f;
            if (drift.maxStableForce < massiveSlip)
            {
                // 超えたらスピード低下
                stock.braking = drift.breackingFactor * fixSlipRatio;
            }

            if (MonoSingletonUndying<Pref>.Inst.debug.showSlipForce)
            {
                Dev.Log.Normal("[DC] SlipForce : " + massiveSlip);
            }

            // 移動計算
            float moveDir = CalcMoveDir();
            Vector3 moveDirNorm = Utility.DirToVector(moveDir);
            Vector3 moveDelta = moveDirNorm * moveDist;

            // ドリフトなのでまずは所定の位置に移動.プレイヤーの動きはOFF
            tr.position = Vector3.SmoothDamp
                (
                    tr.position
                    , mPredic.snapPos
                    , ref mDampVel
                    , drift.approachMaxSec / fixApproachRatio
                    , drift.approachMaxSpeed
                );

            // プレイヤーの操作を足す drift.parallelMove
            
            tr.position += moveDelta;

            // Parallel Move


            if (MonoSingletonUndying<Pref>.Inst.debug.parallelDrift)
            {
                tr.position = stock.cell.ParallelMove(stock.prevPos, moveDist);
            }
            stock.posInfo.shiftDist = stock.cell.DistanceFromCenterLine(tr.position);

            // --- support max turn-ratio while drifting --- //
            // 決められた値以上はホイールを回せない。
            if (0.1f < Mathf.Abs(stock.LocalWheelDir))
            {
                float turnDir = stock.LocalWheelDir < 0 ? -1 : 1;
                float turnDist = Mathf.Abs(stock.LocalWheelDir * Time.deltaTime);
                float maxTurn = MonoSingletonUndying<Pref>.Inst.player.drive.angularSpeed * Time.deltaTime;
                turnDist = Mathf.Min(turnDist, maxTurn);
                turnDist *= turnDir;

                tr.position += tr.right * turnDist * 0.2f;
            }

            if (MonoSingletonUndying<Pref>.Inst.debug.drawPlayerPath)
            {
                Color lineColor = Color.black;
                if (float.Epsilon < stock.braking)
                {
                    lineColor = Color.red;
                }
                Dev.Draw.Line(stock.prevPos, tr.position, lineColor, 10);
                Dev.Draw.Circle(tr.position, 0.05f, Color.yellow, 10);
            }

            Quaternion originalGeomRot = mGeom.rotation;
            Quaternion before = Quaternion.Inverse(tr.rotation);

            // The rotation is capped at headingSpeed × the local factor in degrees per step toward
            // the snap direction.
            tr.rotation = Quaternion.RotateTowards(
                tr.rotation,
                Quaternion.LookRotation(mPredic.snapDir),
                drift.headingSpeed * headingSpeed);

            // tr.rotation への LookRotation による値の代入だけは なぜか　mGeomの回転角度も変更してしまうため
            // 回転パラメタを元に戻す。
            mGeom.rotation = originalGeomRot;

            Quaternion after = before * tr.rotation;

            // Measured from prevPos, so it includes the snap pull, the player move and the wheel
            // shift.
            stock.worldDelta = tr.position - stock.prevPos;

            stock.angleDelta = Utility.DirToDegree(after * Vector3.forward);

            float angularSpeed = stock.angleDelta;
            // This step's turn in degrees times speed stands in for the centripetal force.
            float centraForce = angularSpeed * stock.curSpeed;


            // LOG
            if (MonoSingletonUndying<Pref>.Inst.debug.drawCentrifugalForce)
            {
                Vector3 forceVelocity = Vector3.Cross(Vector3.up, stock.worldDelta);
                forceVelocity *= centraForce * 0.1f;

                Color lineCol = Color.yellow;
                if (mMaxCentraForce < Mathf.Abs(centraForce))
                {
                    lineCol = Color.magenta; //もう限界だぜ
                }
                Dev.Draw.LineDelta(tr.position, forceVelocity, lineCol, 5.0f);

                if (logCentralForce.y < Mathf.Abs(centraForce))
                {
                    logCentralForce.x = stock.curSpeed;
                    logCentralForce.y = Mathf.Abs(centraForce);
                }
            }

            // 限界角度制限
            centraForce = Mathf.Clamp(centraForce, -mMaxCentraForce, mMaxCentraForce);

            logCentralForce.z = centraForce;

            // Maps ±30 onto 0..1 and then onto ±120 degrees. For example, 15 gives ratio 0.75, and
            // Lerp(-120, 120, 0.75) = 60 degrees relative to the body.
            float ratio = (centraForce + mMaxCentraForce) / (mMaxCentraForce * 2.0f);

            float defaultAngle = Mathf.Lerp(-mMaxDriftRot, mMaxDriftRot, ratio);

            Vector3 defaultDir = Utility.DirToVector(defaultAngle);
            defaultDir = tr.TransformDirection(defaultDir);

            Vector3 snapDir = mPredic.predicDir;
            snapDir.Normalize();
            // The result lies 70% of the way from the body-relative angle to the predicted path
            // direction.
            mRotationTarget = Vector3.Slerp(defaultDir, snapDir, mMixRatio);
        }


        /// <summary>
        /// The time to the next drift start is distance divided by speed. For example, 40 at speed
        /// 20 is 2 s, and the sign is raised if that is below showSignBeforeSec. Near-zero speed
        /// returns early to avoid the division.
        /// </summary>
        void CheckNextDrift()
        {
            bool isRight;
            Vector3 nextStart;
            float split = MonoSingleton<DriftPath>.Inst.GetNextDistance(out isRight, out nextStart);
            float speed = stock.curSpeed;

            if (speed < 1e-3f)
            {
                return;
            }

            // 秒数
            float timeSplit = split / speed;

            if (1e-3f < split && timeSplit < MonoSingletonUndying<Pref>.Inst.drift.inputArea.showSignBeforeSec)
            {
                // YOU CAN DRIFT

                var evt = YouCanDrift.Instance();
                evt.can = true;
                evt.distance = split;
                evt.playerPos = transform.position;
                evt.startPos = nextStart;
                evt.toRight = isRight;
                evt.Execute();

                // １つ見つけたら、Drift中なのでそれ以上の促しは必要ない
                checkNextDrift = Delegator.DoNothing;
            }
        }

        /// <summary>
        /// Returns the current yaw plus the wheel turn, capped per step, in degrees, without
        /// wrapping to 0-360. For example, yaw 90, wheel 100 and dt 0.02 give 2; a cap of 1.2
        /// returns 91.2.
        /// </summary>
        float CalcMoveDir()
        {
            float turnDir = stock.LocalWheelDir < 0 ? -1 : 1;
            float turnDist = Mathf.Abs(stock.LocalWheelDir * Time.deltaTime);
            float maxTurn = MonoSingletonUndying<Pref>.Inst.player.drive.angularSpeed * Time.deltaTime;
            turnDist = Mathf.Min(turnDist, maxTurn);
            turnDist *= turnDir;

            turnDist += transform.eulerAngles[1];

            return turnDist;
        }

        // VRで見た時、駐車場とかで逆走がバレルのは恥ずかしいので
        bool CheckReverseDriving()
        {
            // A null cell returns false and leaves stock.reverseDrive unchanged; the position is
            // converted to the cell's local space before the track is asked.
            var cell = stock.cell;
            if (null == cell)
            {
                return false;
            }
            var x = cell.transform.InverseTransformPoint(transform.position);
            stock.reverseDrive = cell.track.IsOnReversSide(x);
            return stock.reverseDrive;
        }

        void WhileRegularDriving()
        {
            bool isRev = CheckReverseDriving();
            if (!isRev)
            {
                return;
            }
            // Overlay Alert
            EnterReverseDrive.EXECUTE();
            mReverseChecker = WhileReverseDriving;
        }

        void WhileReverseDriving()
        {
            bool isRev = CheckReverseDriving();
            if (isRev)
            {
                return;
            }
            // Overlay Alert Off
            EnterReverseDrive.EXECUTE();
            mReverseChecker = WhileRegularDriving;
        }
    }

}
