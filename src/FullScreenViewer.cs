/*
 * A single-instance modal dialog that shows either a vehicle's 3D view or a character's full-size
 * image. Open chooses the path by content type. The vehicle path routes an Update3DView into
 * vehicleDisplay and sends CarPanelOpen. The character path raises charPanel and loads the image
 * asynchronously. CharacterTouchScreen events resize the image, and _Hide undoes both paths.
 */
using UnityEngine;
using RALNEZO;
using RALNEZO.Content;

namespace RALNEZO
{
public class FullScreenViewer : DCModalDialog, EventManager.IHandler {

	/// <summary>
	/// Set in _Awake and cleared in _OnDestroy. The static helpers return early while it is null.
	/// </summary>
	public static FullScreenViewer Inst = null;

	public UIPanel	charPanel;
	// 케릭터 전체 보기시에 바뀌는 Widget. 이게 UIStretch에 의해 fullScreen으로 바뀜.
	public UIWidget	charDisplay;

	// 이름을 char인데 단지 캐릭터의 풀 사이즈 이미지를 뿌릴 Texture이다. 차에서도 쓰임.
	public UITexture charUITexture;
	// 차량을 보여주기 위한 차량 전용 텍스쳐
	public UITexture vehicleDisplay;

	private UIPanel	closePanel;

	/// <summary>
	/// Captured from the texture in _Start. It sets the zoom lower bound, sets the upper bound at
	/// twice that size, and is the size restored on close.
	/// </summary>
	private Vector2 initialCharSize = Vector2.one;

	private AssetRequest	assetRequest = AssetRequest.Create();

	public static void Create( IContent iContent) {
		MonoSingletonUndyingPassive<PopupPrefabLoader>.INST.OpenFullScreenViewer( iContent );
	}

	public static bool IsLocked() {
		if( null == Inst ){
			return false;
		}
		return Inst.IsLock;
	}

	public static void ForceClose() {
		if( null == Inst ){
			return;
		}
		Inst.Close();
	}

	protected override void _Awake() {
		Evaluation.ASSERT( null == Inst );
		Inst = this;
		
		Evaluation.ASSERT( charPanel );
		Evaluation.ASSERT( charDisplay );
		Evaluation.ASSERT( vehicleDisplay );
		
		FullScreenEvent.Register( this );
	}
	
	protected override void _Start() {
		closePanel = closeButton.GetComponent<UIPanel>();
		Evaluation.ASSERT( closePanel );

		initialCharSize.x = charUITexture.width;
		initialCharSize.y = charUITexture.height;
	}
	
	protected override void _OnDestroy() {
		FullScreenEvent.Unregister( this );
		Inst = null;
		charPanel     = null;
		charDisplay   = null;
		vehicleDisplay = null;
		charUITexture = null;
	}

	// __ EventManager.IHandler ____________________________________________________
	
	public void OnEvent( IEvent iEvent ) {
		if( typeof(FullScreenEvent)!=iEvent.GetType() )
			return;
		
		FullScreenEvent evt = iEvent as FullScreenEvent;
		if( evt.action == Define.FullScreenAction.CharacterTouchScreen ) {
			float maxScale = 2.0f;
						
			// The factor multiplies the current size, so zooms compound. For example, a 400-wide
			// texture at scale 1.2 becomes 480, kept within 400..800. Negative factors fall to the
			// initial size.
			float width  = charUITexture.width * evt.zoomScale;
			float height = charUITexture.height * evt.zoomScale;
			
			width  = Mathf.Clamp( width, initialCharSize.x,  initialCharSize.x*maxScale );
			height = Mathf.Clamp( height, initialCharSize.y, initialCharSize.y*maxScale );
			
			charUITexture.width  = (int)width;
			charUITexture.height = (int)height;
		}
	}

	public void Open(IContent iContent)
	{
		if (RALNEZO.Content.Flyweight.Vehicle.Extract(iContent) != null)
		{
			Open();
			// The close button's panel sits two above the dialog, and the character panel sits one
			// above, so the button stays in front.
			closePanel.depth = this.Panel.depth + 2;
			VehicleOpen();
		}
		else if (RALNEZO.Content.Flyweight.Character.Extract(iContent) != null)
		{
			Open();
			closePanel.depth = this.Panel.depth + 2;
			CharacterOpen(iContent);
		}
	}

	private void VehicleOpen()
	{
		// Without a vehicle being viewed, the dialog stays open with nothing shown in
		// vehicleDisplay.
		if (ViewCar.Inst.viewingFly == null)
			return;

		vehicleDisplay.gameObject.SetActive(true);

		Update3DView evt = Update3DView.Instance();
		evt.uiTexture = vehicleDisplay;
		evt.once = false;
		evt.fullscreen = true;
		evt.Execute();

		FullScreenEvent fsEvent = FullScreenEvent.Instance();
		fsEvent.action = Define.FullScreenAction.CarPanelOpen;
		fsEvent.Execute();
	}

	private void VehicleClose()
	{
		vehicleDisplay.mainTexture = null;
		vehicleDisplay.gameObject.SetActive(false);

		FullScreenEvent fsEvent = FullScreenEvent.Instance();
		fsEvent.action = Define.FullScreenAction.CarPanelClose;
		fsEvent.Execute();
	}

	private void CharacterOpen(IContent iContetnt)
	{
		charPanel.depth = this.Panel.depth + 1;
		charPanel.gameObject.SetActive(true);
		RALNEZO.Content.Flyweight.Character fly = Content.Flyweight.Character.Extract(iContetnt);
		string path = string.Format("Raw/UITexture/Character/Full/{0}.png", fly.Image);
		// The image path is built from the character's Image name. The texture is applied later in
		// OnLoadTexture.
		assetRequest.LoadAsync(ABType.Raw_UITexture, path, OnLoadTexture);
	}

	private void OnLoadTexture(ref AssetRequest request)
	{
		Texture2D texFull = request.Asset as Texture2D;
		// If the asset is not a Texture2D, an error is logged and charUITexture keeps whatever it
		// had.
		if (null == texFull)
		{
			Dev.Log.Error("[DC] Cannot find Texture. : " + request.Path);
			return;
		}

		charUITexture.mainTexture = texFull;
	}

	private void CharacterClose()
	{
		if (null == charUITexture)
			return;

		charUITexture.mainTexture = null;
		// Restores the original size so the next open starts unzoomed.
		charUITexture.width       = (int)initialCharSize.x;
		charUITexture.height      = (int)initialCharSize.y;

		SpringPanel.Begin( charPanel.gameObject, Vector3.zero, 10.0f);
		// Depth -5 and deactivation put the panel back behind everything until the next
		// CharacterOpen.
		charPanel.depth = -5;
		charPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Both close routines run whichever path was opened. This means CarPanelClose is sent even
	/// after a character view.
	/// </summary>
	protected override void _Hide() {
		VehicleClose();
		CharacterClose();

		closePanel.depth = -5;

		SubPanel.Dirty();
	}

	protected override void _OnUserChoiced() {
		// The dialog object is destroyed once the user responds. _OnDestroy then clears Inst.
		Destroy( this.gameObject );
	}
}
}
