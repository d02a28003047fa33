/*
 * Owns the single 3D car preview used in the lobby and the garage. It handles garage, info, view,
 * full-screen drag, decoration, decal and scene-load events. CreateCar destroys any previous
 * model, resolves a flyweight from the given content and loads its prefab asynchronously.
 * OnVehicleLoaded then instantiates, scales and parents the model. For instance vehicles it
 * triggers part decorations through the bag Apply calls. WaitingVehicleCreation tracks pending
 * work: the paint, decal and light handlers and the load callback clear their flags, and
 * CheckCompletionAndNotify raises CarModelCompleted once nothing counted is pending.
 */
using System;
using UnityEngine;
using RALNEZO;
using RALNEZO.Network;
using RALNEZO.Content.Flyweight;
using RALNEZO.Content;
using RALNEZO.Content.Instance;
using Item = RALNEZO.Content.Flyweight.Item;

namespace RALNEZO
{
public class ViewCar : DCLobbyMonoLate, EventManager.IHandler
{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it points at the most recently awakened
		/// instance.
		/// </summary>
		public static ViewCar Inst = null;

		GameObject car;
		IContent mViewingVehicle;
		/// <summary>
		/// On load, LobbyMainVehicle scales the model by 1.1. GarageVehicle adds the Garage3D layer
		/// to the camera mask.
		/// </summary>
		Define.AbilityPage page;
		Camera garageCam;
		bool isVehicleDragging = false;
		/// <summary>
		/// One request object is reused for every prefab load.
		/// </summary>
		AssetRequest assetRequest = AssetRequest.Create();
				
		public WaitingVehicleCreation waiting;
		/// <summary>
		/// target is non-null while a build is in progress, and each flag is true while that part
		/// is still pending.
		/// </summary>
		public struct WaitingVehicleCreation
		{
				public IContent target;
				public bool mesh;
				public bool decal;
				public bool paint;
				public bool light;
				public bool muffler;
			
				public void Init(IContent newTarget) 
				{ 
					target = newTarget; 
					mesh = false; decal = false; paint = false; light = false; muffler = false; 
				}
				/// <summary>
				/// muffler is set by SetDecoration but is not checked here, so it never holds
				/// completion back.
				/// </summary>
				public bool IsIdle() { return false == (mesh || paint || decal || light); }
		}		
			
    	/// <summary>
    	/// Returns the instance's stock flyweight or the flyweight itself. Any other content type
    	/// comes back null through the as cast.
    	/// </summary>
    	public Content.Flyweight.Vehicle viewingFly
    	{
        		get
        		{
            		if (null == mViewingVehicle)
                		return null;
			
					if(mViewingVehicle is Content.Instance.Vehicle)
					{
            			Content.Instance.Vehicle obj = mViewingVehicle as Content.Instance.Vehicle;
            			return (null == obj ? null : obj.stock.flyweight);
					}
					
					// The property's closing brace has an extra indent, but the braces still
					// balance.
					return (mViewingVehicle as Content.Flyweight.Vehicle);
		}   
    	}

    	public Content.Instance.Vehicle viewingInst
    	{
        		get { return (mViewingVehicle as Content.Instance.Vehicle); }
    	}
	
		void Awake()
		{ 
				Inst = this;
		
				// Requires a child named GarageCamera with a camera attached.
				garageCam = base.transform.FindChild("GarageCamera").camera;

				waiting.Init(null);

				// OnDestroy unregisters the same set of events.
				SceneLoadCompleted.Register(this);
			
				GarageInfoEvent.Register(this);
				GarageButtonEvent.Register(this);
				FullScreenEvent.Register(this);
				Update3DView.Register(this);
			
				SetDecorationEvent.Register(this);
				DecalInfoEvent.Register(this);
		}

		protected override void DcStart ()
		{
				IContent vehicle = Content.Instance.MyAccount.Inst.vehicle;
				if (null != vehicle)
						page = Define.AbilityPage.LobbyMainVehicle;
		}

		void OnDestroy()
		{
				SceneLoadCompleted.Unregister(this);
			
				Update3DView.Unregister(this);
		
				GarageInfoEvent.Unregister(this);
				GarageButtonEvent.Unregister(this);
				FullScreenEvent.Unregister(this);
			
				SetDecorationEvent.Unregister(this);
				DecalInfoEvent.Unregister(this);
			
				Inst = null;
		
				car = null;
				mViewingVehicle = null;
		}

    	void Update()
    	{}		

		public void OnEvent(IEvent iEvent)
		{
				// Dispatch compares exact runtime types, except DecalInfoEvent, which uses is and
				// so also matches subclasses.
				Type type = iEvent.GetType();
				if(typeof(GarageButtonEvent) == type)
				{
						GarageButtonEvent e = iEvent as GarageButtonEvent;
						switch (e.action)
						{
						case Define.GarageAction.ClosePanel:
						{
								// Closing the panel reverts the preview to the account's current
								// vehicle on the lobby page.
								IContent current = Content.Instance.MyAccount.Inst.vehicle;
								page = Define.AbilityPage.LobbyMainVehicle;
								
								CreateCar(current);
								break;
						}
						case Define.GarageAction.PreviewVehicle:
								page = Define.AbilityPage.GarageVehicle;
								
								CreateCar(e.iConent);
								break;
						}
				}
				else if (typeof(GarageInfoEvent) == type)
				{
						GarageInfoEvent e = iEvent as GarageInfoEvent;
						if (e.action == Define.GarageInfoEvent.CreateVehicle)
						{
								IContent content = e.content;
								
								page = e.page;
			
								CreateCar(content);
						}
				}
				else if (typeof(Update3DView) == type)
				{
						Update3DView e = iEvent as Update3DView;
						page = e.page;
			
						Layers layers = MonoSingletonUndying<Layers>.Inst;
			
						// The mask is rebuilt from zero each time. The player layer is always
						// included, and the Garage3D layer only on the garage page.
						garageCam.cullingMask = 0;
			
						if (Define.AbilityPage.GarageVehicle == page)
								garageCam.cullingMask |= layers.playerMask |
														  layers.Garage3DMask;
						else
								garageCam.cullingMask |= layers.playerMask;
				}
				else if (typeof(FullScreenEvent) == type)
				{
						FullScreenEvent e = iEvent as FullScreenEvent;
			
						if (Define.FullScreenAction.Dragging == e.action)
						{
								isVehicleDragging = true;
				
								if (null != car)
								{
										// A horizontal drag yaws the car by rotDeltaH. The
										// vertical delta pitches the camera only while the
										// full-screen viewer is locked.
										Vector3 vehicleAngles = car.transform.eulerAngles;
										vehicleAngles.y += e.rotDeltaH;
										car.transform.eulerAngles = vehicleAngles;
					
										if (FullScreenViewer.IsLocked())
										{
												RTCamera.Inst.Pitch(car.transform.position, e.rotDeltaV);
										}
								}
						}
						else if (e.action == Define.FullScreenAction.StartDrag)
								isVehicleDragging = true;
						else if (e.action == Define.FullScreenAction.EndDrag)
								isVehicleDragging = false;
						else if (e.action == Define.FullScreenAction.CarPanelClose)
						{
								if (null != car)
								{
										// Opening and closing the car panel both reset the car's
										// rotation.
										car.transform.eulerAngles = new Vector3(0f, 0f, 0f);
								}
						}
						else if (e.action == Define.FullScreenAction.CarPanelOpen)
						{
								if (null != car)
								{
										car.transform.eulerAngles = new Vector3(0f, 0f, 0f);
								}
						}
				}
				else if (iEvent is DecalInfoEvent)
				{
						DecalInfoEvent e = iEvent as DecalInfoEvent;
						if (e.action == Define.DecalInfoAction.DrawDecal)
						{
								// The texture drawn elsewhere arrives here and is applied to the
								// matching materials, which clears waiting.decal.
								GameObjectEx.Recursive(car, e.decalRenTex, SetDecal);
								CheckCompletionAndNotify();
						}
				}
				else if (typeof(SetDecorationEvent) == type)
				{
						SetDecorationEvent e = iEvent as SetDecorationEvent;
						switch (e.action)
						{
						case Define.SetDecorationAction.CarDecal:
								{
										DecalInfoEvent be = DecalInfoEvent.Instance();
										be.action = Define.DecalInfoAction.CreateDecal;
										be.active = true;
					
										// With no decal texture, the car's decals are cleared and
										// an inactive DecalInfoEvent is sent. Otherwise a
										// CreateDecal request carries the texture id and the
										// flyweight, and the drawn texture returns later through
										// DrawDecal.
										if (null == e.attribDecal ||
											null == e.attribDecal.ItemTexture)
										{
												GameObjectEx.Recursive(car, null, SetDecal);
												CheckCompletionAndNotify();
						
												be.active = false;
												be.Execute();
										}
										else
										{
												be.decalID = e.attribDecal.ItemTexture;
												Content.Flyweight.Vehicle resFly = null;
						
												if (mViewingVehicle is Content.Flyweight.Vehicle)
												{
														resFly = mViewingVehicle as Content.Flyweight.Vehicle;
												}
												else if (mViewingVehicle is Content.Instance.Vehicle)
												{
														Content.Instance.Vehicle resInst = mViewingVehicle as Content.Instance.Vehicle;
														resFly = resInst.stock.flyweight;
												}
												be.iContent = resFly;
						
												be.Execute();
										}
								}
					
								break;
						case Define.SetDecorationAction.CarDecalColor:
								{
										GameObjectEx.Recursive(car, e.attribDecal, SetDecalColor);
								}
					
								break;
						case Define.SetDecorationAction.CarLight:
								{
										// The light flag is cleared before applying. A null light
										// attrib uses Consts.invisible, and the neon opens only
										// for instance vehicles, keyed by GID.
										waiting.light = false;
										Color lightColor = Consts.invisible;
					
										Content.Flyweight.ItemAttrib.Light light = e.attribLight;
										if (null != light)
										{
												lightColor = light.color;
										}
					
										NeonController neon = car.GetComponent<NeonController>();
										if (null == neon)
												neon = car.AddComponent<NeonController>();
					
										Content.Instance.Vehicle resInst = mViewingVehicle as Content.Instance.Vehicle;
										if (resInst != null && null != neon)
										{
												neon.Open(resInst.stock.GID, lightColor);
										}
					
										CheckCompletionAndNotify();
								}
					
								break;
						case Define.SetDecorationAction.CarPaint:
								{
										GameObjectEx.Recursive(car, e.attribPaint, SetPaint);
										CheckCompletionAndNotify();
								}
					
								break;
						}
		
				}
				else if (typeof(SceneLoadCompleted) == type)
				{
						SceneLoadCompleted e = iEvent as SceneLoadCompleted;
						// After the Finished0 load step with nothing previewed, only the page is
						// set; no car is built here.
						if (Loading.Step.Finished0 == e.step && null == mViewingVehicle)
						{
								IContent current = Content.Instance.MyAccount.Inst.vehicle;
								if (null != current)
										page = Define.AbilityPage.LobbyMainVehicle;
						}
				}
		}

		void SetPaint(GameObject go, Item.AttributeEx attriEx)
		{
				// The three setters share one pattern. They skip objects without the player
				// shader, change the property on each material using that shader, and add a
				// DestroyMaterial component. renderer.materials yields per-renderer material
				// instances.
				string shaderName = "RALNEZO/Vehicle/Player";
				if(false == Utility.HasShader(go, shaderName)) return;
			
				// Any attrib that is not a Paint, including null, paints the car white.
				Color newColor = Color.white;
				if (attriEx is Content.Flyweight.ItemAttrib.Paint)
				{
						Content.Flyweight.ItemAttrib.Paint resAttriEx = attriEx as Content.Flyweight.ItemAttrib.Paint;
						newColor = resAttriEx.color;
				}
			
				Material[] materials = go.renderer.materials;
				foreach (Material material in materials)
				{
						if (null == material) continue;
			
						if (material.shader.name != shaderName) continue;
			
						if (material.HasProperty("_Color"))
						{
								material.SetColor("_Color", newColor);
						}
				}
			
				go.AddComponent<DestroyMaterial>();
				// Cleared only when this object has the shader, because the early return skips it.
				waiting.paint = false;
		}
		
		void SetDecalColor(GameObject go, Item.AttributeEx attriEx)
		{
				string shaderName = "RALNEZO/Vehicle/Player";
				if(false == Utility.HasShader(go, shaderName)) return;
			
				// Any attrib that is not a Decal falls back to green.
				Color newColor = Color.green;
				if (attriEx is Content.Flyweight.ItemAttrib.Decal)
				{
						RALNEZO.Content.Flyweight.ItemAttrib.Decal resAttriEx = attriEx as RALNEZO.Content.Flyweight.ItemAttrib.Decal;
						newColor = resAttriEx.color;
				}
			
				Material[] materials = go.renderer.materials;
				foreach (Material material in materials)
				{
						if (null == material)
								continue;
			
						if (material.shader.name != shaderName)
								continue;
			
						if (material.HasProperty("_DecalColor"))
						{
								material.SetColor("_DecalColor", newColor);
						}
				}
			
				go.AddComponent<DestroyMaterial>();
		}

		void SetDecal(GameObject go, Texture tex)
		{
				string shaderName = "RALNEZO/Vehicle/Player";
				if(false == Utility.HasShader(go, shaderName)) return;
			
				Material[] materials = go.renderer.materials;
				foreach (Material material in materials)
				{
						if (null == material || material.shader.name != shaderName)
								continue;
			
						if (material.HasProperty("_Decal"))
						{
								material.SetTexture("_Decal", tex);
						}
				}

				go.AddComponent<DestroyMaterial>();
				// As with paint, the flag is cleared only for objects that passed the shader
				// check.
				waiting.decal = false;
		}


		public void CheckCompletionAndNotify()
		{
				// Clearing target makes this fire at most once per build started by CreateCar.
				if (null != waiting.target && waiting.IsIdle())
				{
						waiting.target = null;	
						Notify(mViewingVehicle);
				}
		}

		void Notify(IContent iContent)
		{
				CarModelCompleted evt = CarModelCompleted.Instance();
				// The event carries the current mViewingVehicle and car, not the argument.
				evt.vehicle = mViewingVehicle;
				evt.go = car;
				evt.Execute();
		}

		void SetUpdate3DView()
		{
				Update3DView evt = Update3DView.Instance();
				evt.page = page;
				evt.uiTexture = null;
				evt.once = false;
				evt.Execute();
		}

		void SetDecoration(Content.Instance.Vehicle vehicleInst)
		{
				// Nothing happens, and no completion is checked, when the item bag instance is
				// null.
				if (null != Content.Instance.Bag.Item.Inst)
				{
						DecalInfoEvent evDecal = DecalInfoEvent.Instance();
						evDecal.action = Define.DecalInfoAction.SetActive;
						evDecal.active = false;
						evDecal.Execute();
			
						// A pending flag is set for each equipped slot.
						waiting.paint = !(null == vehicleInst.GetParts(Consts.EquipSlot.Paint));
						waiting.decal = !(null == vehicleInst.GetParts(Consts.EquipSlot.Decal));
						waiting.light = !(null == vehicleInst.GetParts(Consts.EquipSlot.Light));
						waiting.muffler = !(null == vehicleInst.GetParts(Consts.EquipSlot.Muffler));	
			
						long gid = vehicleInst.stock.GID;
						bool isSameGidInMyList = false;
						// Apply runs on the item bag once per bag vehicle matching the GID. A GID
						// not found in the bag goes to the multiplayer item bag instead.
						foreach (Content.Instance.Vehicle v in Content.Instance.Bag.Vehicle.Inst)
						{
								if (v.stock.GID == gid)
								{
										isSameGidInMyList = true;
										Content.Instance.Bag.Item.Inst.Apply(gid);
								}
						}

						if (false == isSameGidInMyList)
						{
								Content.Instance.Bag.MultiPlayerItem.Inst.Apply(gid);
						}
			
						CheckCompletionAndNotify();
				}
		}

		void CreateCar(IContent content)
		{
				// The debug key skips building entirely.
				if (BinaryProperty.debugVars.ContainsKey("DontDrawVehicleOnLobby"))
						return;
			
				if (null != car)
				{
						// The old car raises CarRotationEvent, then is unparented, deactivated and
						// destroyed before the new one loads.
						CarRotationEvent.Instance().Execute();

						car.transform.parent = null;
						car.SetActive(false);
						Destroy(car);
						car = null;
				}
		
				Content.Flyweight.Vehicle fly = null;
		
				mViewingVehicle = content;
				if (null == mViewingVehicle)
				{
						// Null content notifies right away with a null car.
						Notify(mViewingVehicle);
						return;
				}
		
				if (mViewingVehicle is Content.Flyweight.Vehicle)
				{
						fly = mViewingVehicle as Content.Flyweight.Vehicle;
				}
				else if (mViewingVehicle is Content.Instance.Vehicle)
				{
						Content.Instance.Vehicle inst = mViewingVehicle as Content.Instance.Vehicle;
						fly = inst.stock.flyweight;
				}
				else
				{
						Evaluation.ASSERT(false);
						Notify(mViewingVehicle);
						return;
				}
			
				if (null != fly)
				{
						//CarModelCompleted
						waiting.Init(fly);
						waiting.mesh = true;
								
						// A Model of M loads Prefab/Vehicle/Player/M.prefab.
						string vehiclePath = string.Format ("Prefab/Vehicle/Player/{0}.prefab", fly.Model);
						assetRequest.LoadAsync(ABType.Prefab_Vehicle, vehiclePath, OnVehicleLoaded);
				}
				else
						Dev.Log.Warning("vehicleInst is Null");
		}
		
		public void OnVehicleLoaded(ref AssetRequest request)
		{
				// mesh is cleared even on failure. A missing asset returns without notifying.
				waiting.mesh = false;

				if (null == request.Asset)
				{
						Dev.Log.Error("[RALNEZO] failed to find vehicle prefab");
						return;
				}

				GameObject go = Instantiate (request.Asset) as GameObject;
				GameObjectEx.Recursive(go, Process);

				Content.Flyweight.Vehicle fly = Content.Flyweight.Vehicle.Extract(mViewingVehicle);
				Vector3 scale = Vector3.one;
				if(null != fly)
				{
						// The scale is uniform. On the lobby main page, a LobbyScale of 0.8
						// becomes 0.88.
						scale.x = fly.LobbyScale;
						scale.y = fly.LobbyScale;
						scale.z = fly.LobbyScale;
				}

				if (Define.AbilityPage.LobbyMainVehicle == page)
						scale *=  1.1f;

				go.transform.localScale = scale;
			
				go.transform.position = new Vector3(20.0f, 0.0f, 0.0f); //for initialize culling			
				go.transform.parent = base.transform; 
				 
				car = go;
				car.SetActive(true);
		
				if (null == car.GetComponent<NeonController>())
						car.AddComponent<NeonController>();

				if (false == BinaryProperty.debugVars.ContainsKey("DontDrawVehicleShadowOnLobby")) //차량 그림자
				{
						AppearBody appear = go.AddComponent<AppearBody>();
						appear.Root = base.gameObject;
						appear.Geom = go.transform;
						appear.PrefabName = go.name;
						appear.IsLobby = true;
				}
			
				// Only instance vehicles carry parts. Flyweight previews have no parts pending
				// after Init, so they notify immediately.
				if (mViewingVehicle is Content.Instance.Vehicle)
				{
						Content.Instance.Vehicle vehicleInst = mViewingVehicle as Content.Instance.Vehicle;
						SetDecoration(vehicleInst);
				}
				else
						CheckCompletionAndNotify();
		}

		/// <summary>
		/// Runs on each object under the loaded model through GameObjectEx.Recursive.
		/// renderer.material yields that renderer's own instance, and its _DefaultAlpha is set to
		/// 1.
		/// </summary>
		public void Process (GameObject go)
		{
				Renderer renderer = go.renderer;
				if (null != renderer)
				{
						renderer.material.SetFloat("_DefaultAlpha", 1.0f);
						renderer.gameObject.AddComponent<DestroyMaterial>();
				}
		}
}
}
