/*
 * Prepares a scene on load according to the device performance level. Outside the main scene it
 * first instantiates the shared script prefab and makes sure this object carries a ViewManager and
 * an InfraredManager. Above Low it adds an extra scene prefab as a child; at Low it instead drops
 * lightmaps and fog and brightens the ambient light.
 */
using UnityEngine;
using Dorvotra.UI;

//为了统一控制Script而存在
public class UILoadControl : MonoBehaviour {
	public PerformanceManager.PerformanceLevel NeedLevel = PerformanceManager.PerformanceLevel.Medium;
	
	public string currentSceneName = string.Empty;
	private string suffix = "_res";
	void Awake()
	{
		if (!GameManger.isMainScence())
			LoadScrits();
		//根据不同的性能加载不同的飞讯设备
		if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() != PerformanceManager.PerformanceLevel.Low)
        {
			if (Singleton<PerformanceManager>.Instance.GetCurrentPerFormanceLevel() == PerformanceManager.PerformanceLevel.Low
			&& RenderSettings.fog)
            {
				RenderSettings.fog = false;
			}
			
			// The path is SceneRes/ followed by the scene name and _res, e.g. Forest gives
			// SceneRes/Forest_res; a missing resource loads as null and nothing is added.
			GameObject tempRes = Resources.Load("SceneRes/" + currentSceneName + suffix) as GameObject;
			if (tempRes != null)
            {
				GameObject scenceRes = Instantiate(tempRes) as GameObject;
				// Parented with zero local position and rotation, so the prefab lines up with this
				// object.
				scenceRes.transform.parent = this.transform;
				scenceRes.transform.localPosition = Vector3.zero;
				scenceRes.transform.localEulerAngles = Vector3.zero;
			}
	
		}
		else
        {
				LightmapSettings.lightmaps = new LightmapData[0]; 
				if (RenderSettings.fog)
                {
					RenderSettings.fog = false;
				}
				// Ambient light is doubled by adding the color to itself, e.g. a 0.3 grey becomes
				// 0.6.
				RenderSettings.ambientLight = RenderSettings.ambientLight + RenderSettings.ambientLight;
		}

		
		

	}
	
	public void LoadScrits()
	{
		GameObject scripts = null;
		if (scripts == null)
        {
			scripts = Instantiate(Resources.Load("GameScripts")) as GameObject;
		}
		
		// Existing components are reused and only missing ones are added, so a second call adds no
		// duplicates.
		ViewManager viewManager = gameObject.GetComponent<ViewManager>();
			if (viewManager == null)
            {
				viewManager = gameObject.AddComponent<ViewManager>();
			}
		InfraredManager infraredManager = gameObject.GetComponent<InfraredManager>();
			if (infraredManager == null)
            {
				infraredManager = gameObject.AddComponent<InfraredManager>();
			}
		infraredManager.mCurrentShader = InfraredManager.ShaderType.Environment;
	}

}
