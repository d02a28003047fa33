/*
 * Switches which of two cameras renders the gacha machine and routes that camera's output into a
 * UI texture. Awake hides both cameras, registers for shop-button and gacha-machine events, and
 * makes the stand camera current. Shop events only show or hide the current camera. Gacha-machine
 * events hide it, pick the animation or stand camera, and show that one; when the event carries a
 * UI texture, CreateRT binds a render texture to it. FixedUpdate recreates the render texture
 * whenever its GPU contents are gone.
 */
using UnityEngine;

namespace RALNEZO
{
	public class GMCamera : MonoBehaviour, EventManager.IHandler
	{
		/// <summary>
		/// Replaced by every gacha-machine event, even with null, which skips CreateRT.
		/// </summary>
		UITexture	target;
		
		private Camera		mainCam;
		public Camera		standCam;
		public Camera		animationCam;
		
		private void	Awake()
		{
			Evaluation.ASSERT(standCam);
			Evaluation.ASSERT(animationCam);
			
			animationCam.gameObject.SetActive(false);
			standCam.gameObject.SetActive(false);

            GachaMachineEvent.Register(this);
            ShopButtonEvent.Register(this);
		    // The stand camera is current from the start, so shop events have a camera to toggle
		    // before any gacha event arrives.
		    mainCam = standCam;
		    mainCam.gameObject.SetActive(true);
        }
		
		private void	OnDestroy()
		{
            GachaMachineEvent.Unregister(this);
			ShopButtonEvent.Unregister(this);
            target = null;
		}
		
		public void OnEvent(IEvent iEvent)
		{
            if (iEvent is ShopButtonEvent)
            {
                ShopButtonEvent evt = iEvent as ShopButtonEvent;
                if (evt.action == Define.ShopAction.OpenGatha)
                {
                    mainCam.gameObject.SetActive(true);
                }
                else if (evt.action == Define.ShopAction.ClosePanel)
                {
                    mainCam.gameObject.SetActive(false);
                }
            }
            // This is an exact type comparison, so shop events stop here after their toggle.
            if (typeof(GachaMachineEvent) != iEvent.GetType())	return;
			// The old camera is hidden before the switch so only one camera stays active; an
			// action other than the two camera actions re-shows the same camera.
			mainCam.gameObject.SetActive(false);

            GachaMachineEvent evt2 = iEvent as GachaMachineEvent;
            if (evt2.action == Define.GachaMachineAction.AnimationCam)
            {
                mainCam = animationCam;
            }
            else if (evt2.action == Define.GachaMachineAction.StandCam)
            {
                mainCam = standCam;
            }
            mainCam.gameObject.SetActive(true);

            target = evt2.uiTexture; //타켓에는 render target을 연결할 대상이 전달 됩니다.
			mainCam.enabled = true;  //활성화 되지 않았다면 타켓이 전달되지 않습니다.
			
			if (target != null)
			{
				CreateRT();
			}
		}
		
		private void	FixedUpdate()
		{
			// GPU resour가 사라져 버린 texture에 대해 재생성.
			if (null != mainCam.targetTexture && !mainCam.targetTexture.IsCreated())
			{
				mainCam.targetTexture.Create();
				mainCam.enabled = true;
			}
		}

		private void	CreateRT()
		{
	        // Each side is rounded to the nearest power of two: a 300x200 target gives 256x256,
	        // while the aspect below keeps the true 1.5 ratio.
	        int width = Mathf.ClosestPowerOfTwo(target.width);
	        int height = Mathf.ClosestPowerOfTwo(target.height);

			// RT 초기화.
			if (null == mainCam.targetTexture || !(mainCam.targetTexture is RenderTexture))
			{
				RenderTexture rt = new RenderTexture(width, height, 16);

				mainCam.aspect = (float)target.width / target.height;
				mainCam.targetTexture = rt;
				mainCam.targetTexture.useMipMap = false;
				mainCam.targetTexture.generateMips = false;
				mainCam.targetTexture.Create();
			}

            RenderTexture.active = mainCam.targetTexture;
            target.mainTexture = mainCam.targetTexture;
		}
	}
}
