/*
 * Pooled event with no fields that moves the player's next checkpoint forward, plays an effect of
 * type JUMP and then notifies handlers registered for its type. Init and Dispose are empty because
 * there is no state to reset.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PlayerPassCheckPoint : IEvent
    {
        public PlayerPassCheckPoint()
        {
        }

        public override void Init()
        {
        }

        public override void Dispose()
        {
        }

        public override void Execute()
        {
            PlayerStock playerStock = PlayerStock.Inst;
            
            // Next checkpoint lies one configured distance past the distance travelled so far:
            // TotalMoved 1500 with distance 1000 gives 2500, and the index goes up by one.
            playerStock.nextCheckPontPos = playerStock.TotalMoved + MonoSingletonUndying<Pref>.Inst.checkPoint.distance;
            playerStock.nextCheckPontIndex += 1;
            
            Effect effect = MonoSingleton<FXManager>.Inst.Create( Define.EffectType.JUMP );

            EffectInput effectInput = new EffectInput();
            
            // EffectInput is reset before its fields are set so Init cannot overwrite them; the
            // effect is opened with this input before Play.
            effectInput.Init();

            effectInput.owner.Target = null;
            effectInput.location = Define.Attachement.Root;
            effectInput.managed = false;
            effectInput.followOwner = false;

            effect.Open( effectInput );
            effect.Play();

            // Notify runs after the PlayerStock update, so handlers read the new checkpoint
            // position and index.
            Singleton<EventManager>.Inst.Notify(this);
            
            Dispose();
            Singleton<SimplePool<PlayerPassCheckPoint>>.Inst.Release(this);
        }

        public static void EXECUTE()
        {
            var e = Instance();
            e.Execute();
        }

        public static PlayerPassCheckPoint Instance()
        {
            var e = Singleton<SimplePool<PlayerPassCheckPoint>>.Inst.Create();
            e.Init();
            return e;
        }

        public static void Register(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Register(typeof(PlayerPassCheckPoint), handler);
        }

        public static void Unregister(EventManager.IHandler handler)
        {
            Singleton<EventManager>.Inst.Unregister(typeof(PlayerPassCheckPoint), handler);
        }
    }
}
