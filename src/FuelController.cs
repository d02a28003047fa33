/*
 * Burns fuel in real time once the engine has started: sub fuel drains first, then main fuel, at
 * one unit per second. Each frame it publishes a FuelChanged event and toggles a warning effect
 * when main fuel drops below 20% of its maximum. When both fuels reach zero, it marks the player
 * as empty and raises RunOutFuel. DcStart fills main fuel from preferences, creates the warning
 * effect and registers for pause, engine-start, checkpoint and game-over events, and OnDestroy
 * undoes both. Each checkpoint passed refills main fuel by a random amount that shrinks as more
 * checkpoints are passed.
 */
using UnityEngine;
using RALNEZO.Content.Helper;

namespace RALNEZO
{
    public class FuelController : DCIngameMonoFast, EventManager.IHandler
    {
        private Effect warning;
        /// <summary>
        /// Set only by EngineStart, so no fuel is used before the engine starts.
        /// </summary>
        private bool playing = false;
        private PlayerStock playerStock;
        private PlayerPref.Fuel fuelInfo;
        private bool finished = false;
        
        protected override void DcStart()
        {
            playerStock = PlayerStock.Inst;
            fuelInfo = MonoSingletonUndying<Pref>.Inst.player.fuel;

            // Current and maximum main fuel both begin at the starting capacity.
            playerStock.CurMainFuel = fuelInfo.startingCapacity;
            playerStock.MaxMainFuel = fuelInfo.startingCapacity;

            warning = MonoSingleton<FXManager>.Inst.Create(Define.EffectType.FUEL_EMPTY);
            EffectInput input = new EffectInput();
            input.Init();
            // The warning has no owner and does not follow anything, because it acts as a sound.
            input.owner.Target = null;
            input.location = Define.Attachement.Root;
            input.managed = true;
            input.followOwner = false;
            warning.Open(input);

            PauseGame.Register(this);
            EngineStart.Register(this);
            PlayerPassCheckPoint.Register(this);
            GameOver.Register(this);
        }

        private void OnDestroy()
        {
            if (null != warning)
            {
                warning.Stop();

                if (null != MonoSingleton<FXManager>.Inst)
                {
                    MonoSingleton<FXManager>.Inst.Release(warning);
                }

                warning = null;
            }

            PauseGame.Unregister(this);
            EngineStart.Unregister(this);
            PlayerPassCheckPoint.Unregister(this);
            GameOver.Unregister(this);
        }

        void Update()
        {
            update();
        }

        protected override void DcUpdate()
        {
            if (Pause.Inst.IsPause)
            {
                return;
            }

            if (!playing || finished)
            {
                return;
            }

            // Once both fuels are empty, nothing more happens, so RunOutFuel is raised only once
            // per run-out.
            if (playerStock.CurMainFuel < 0.001f && playerStock.CurSubFuel < 0.001f)
            {
                return;
            }

            // subFuel을 먼저 소진하고 subFuel이 없게 되면 mainFuel을 소진한다.
            playerStock.CurSubFuel -= Time.deltaTime;
            // Subtracting deltaTime makes one fuel unit last one second. Main fuel drains only
            // after sub fuel drops below the 0.001 threshold.
            if (playerStock.CurSubFuel < 0.001f)
            {
                playerStock.CurMainFuel -= Time.deltaTime;
            }

            // FuelChanged 이벤트는 매 프레임 호출하도록 한다
            // HUD가 REact로 변경되면 보간처리같은 것을 사용할 수 있으니
            // 호출횟수 등의 최적화는 나중으로 미룬다
            FuelChanged toSend = FuelChanged.Instance();
            toSend.mainMax = playerStock.MaxMainFuel;
            toSend.mainCurrent = playerStock.CurMainFuel;
            toSend.subMax = playerStock.MaxSubFuel;
            toSend.subCurrent = playerStock.CurSubFuel;

            // For example, with a maximum of 100, the warning turns on once main fuel is below 20.
            if (playerStock.CurMainFuel < playerStock.MaxMainFuel * 0.2f)
            {
                toSend.warning = true;

                PlaySound();
            }
            else
            {    
                toSend.warning = false;

                StopSound();
            }

            toSend.Execute();

            if (playerStock.CurMainFuel < 0.001f && playerStock.CurSubFuel < 0.001f)
            {
                // Both values are set to exactly zero before the empty flag is set and RunOutFuel
                // is raised.
                playerStock.CurMainFuel = 0f;
                playerStock.CurSubFuel = 0f;
                playerStock.IsFuelEmpty = true;

                RunOutFuel.EXECUTE();
            }
            else
            {
                playerStock.IsFuelEmpty = false;
            }
        }

        // EventManager.IHandler의 구현
        public void OnEvent(IEvent iEvent)
        {
            // PauseGame is matched by exact type, while the other events use is, so those other
            // checks also match derived event types.
            if (iEvent.GetType() == typeof(PauseGame))
            {
                StopSound();
            }
            else if (iEvent is EngineStart)
            {
                playing = true;
            }
            else if (iEvent is PlayerPassCheckPoint)
            {
                ReCharge();
            }
            else if (iEvent is GameOver)
            {
                OnGameOver();
            }
        }

        private void PlaySound()
        {
            if (null != warning && !warning.IsPlaying())
            {
                warning.Play();
            }
        }

        private void StopSound()
        {
            if (null != warning && warning.IsPlaying())
            {
                warning.Stop();
            }
        }

        private void OnGameOver()
        {
            // Clearing the warning field makes PlaySound, StopSound and OnDestroy skip the
            // released effect afterward.
            if (null != warning)
            {
                warning.Stop();
                MonoSingleton<FXManager>.Inst.Release(warning);
                warning = null;
            }
        }

        private void ReCharge()
        {
            // Without a stage instance there is no charge range, so no fuel is added.
            if (MonoSingletonUndying < Pref>.Inst.IStageInst == null)
            {
                return;
            }

            uint passedCheckpointCount = playerStock.nextCheckPontIndex - 1u;

            float fuelChargedPerCheckpoint = fuelInfo.decreasingPerCheckPont;
            // The reduction grows by a fixed amount for each checkpoint passed and stops at
            // maxDecreasingCapacity. Adding 0.5 before the int cast rounds to the nearest value.
            // For example, a range of 20 to 30 seconds with a reduction of 6 gives 14 to 24.
            float reduceFuel = (float)passedCheckpointCount * fuelChargedPerCheckpoint;
            reduceFuel= Mathf.Min(reduceFuel, fuelInfo.maxDecreasingCapacity);
            int minFuel = (int)(StageHelper.FuelChargeMinSec(MonoSingletonUndying<Pref>.Inst.IStageInst) - reduceFuel + 0.5f);
            int maxFuel = (int)(StageHelper.FuelChargeMaxSec(MonoSingletonUndying<Pref>.Inst.IStageInst) - reduceFuel + 0.5f);

            minFuel = Mathf.Max(1, minFuel);
            maxFuel = Mathf.Max(1, maxFuel);

            if (maxFuel != 0)
            {
                // Unity's integer Random.Range excludes its upper bound, so the + 1 makes maxFuel
                // itself a possible result.
                int addFuel = Random.Range(minFuel, maxFuel + 1);
                playerStock.CurMainFuel += addFuel;
            }
            
            // The refill can never take main fuel above the starting capacity, and the maximum is
            // reset to that capacity.
            playerStock.CurMainFuel = Mathf.Min(playerStock.CurMainFuel, fuelInfo.startingCapacity);
            playerStock.MaxMainFuel = fuelInfo.startingCapacity;

            // When the configured capacity exceeds 9999, current main fuel is set to exactly 9999.
            if (9999f < fuelInfo.startingCapacity)
            {
                playerStock.CurMainFuel = 9999f;
            }
        }
    }
}
