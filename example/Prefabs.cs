// Builds the prefabs that the maps and GameSessionScript load, as Unity's project would hold them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main calls this before building the scene. Each prefab is registered under the path prefix plus
/// its own name, so "Prefabs/_CarParking/Obstacle" resolves to the object built by obstacle().
/// </summary>
public static class Prefabs
{
	const string path = "Prefabs/_CarParking/";

	public static void register() {
		Resources.Register(path + "PlayerCar", playerCar());
		// The showroom spawn is only an empty object tagged Player, with no components.
		Resources.Register(path + "ShowroomSpawn", tagged("ShowroomSpawn", "Player"));
		Resources.Register(path + "ParkingLot", parkingLot());
		Resources.Register(path + "Obstacle", obstacle());
		// Both lights store a quality level in GameObject_GraphicsQualityInfo.shadows. The
		// directional light gets NORMAL and the other light gets HIGH.
		Resources.Register(path + "DirectionalLight", light("DirectionalLight", "DirectionalLight", GameObject_GraphicsQualityInfo.GraphicsQuality.NORMAL));
		Resources.Register(path + "Light", light("Light", "Untagged", GameObject_GraphicsQualityInfo.GraphicsQuality.HIGH));
		// The two terrains are built the same way and differ only in name.
		Resources.Register(path + "Terrain", terrain("Terrain"));
		Resources.Register(path + "Terrain_LowQuality", terrain("Terrain_LowQuality"));
		Resources.Register(path + "SceneCamera", sceneCamera());
	}

	// 2 x 1.5 x 4.5 m, facing +z
	static GameObject playerCar() {
		var car = tagged("PlayerCar", "Player");
		car.AddComponent<Rigidbody>();
		var box = car.AddComponent<BoxCollider>();
		// The center sits at half the collider's height, so the box reaches from the car's pivot
		// at y 0 up to y 1.5 instead of sinking halfway below it.
		box.center = new Vector3(0f, 0.75f, 0f);
		box.size = new Vector3(2f, 1.5f, 4.5f);
		car.AddComponent<RCCCarControllerV2>();
		car.AddComponent<DORVANEX_ParkingMode>();
		var bodyParts = car.AddComponent<DORVANEX_CarController_BodyParts>();
		var lights = car.AddComponent<DORVANEX_CarController_Lights>();
		car.AddComponent<Prefab_CarBody>();
		car.AddComponent<CameraList>();
		var calibration = car.AddComponent<SpawnPointCalibration>();
		// The spawn calibration lifts the car 0.02 m above its spawn point.
		calibration.localPosition = new Vector3(0f, 0.02f, 0f);
		car.AddComponent<AudioSource>();

		bodyParts.bodyRenderers = new Renderer[] { child(car, "Body", new Vector3(0f, 0.75f, 0f)).AddComponent<MeshRenderer>() };
		bodyParts.interiorRenderers = new Renderer[] { child(car, "Interior", new Vector3(0f, 0.9f, 0f)).AddComponent<MeshRenderer>() };
		bodyParts.dashboardRenderers = new Renderer[] { child(car, "Dashboard", new Vector3(0f, 1f, 0.8f)).AddComponent<MeshRenderer>() };
		// The lights sit at z ±2.25, half the 4.5 m body length, so the headlights are at the
		// front face and the red lights at the rear.
		lights.headLights = new Light[] { carLight(car, "HeadLight_L", new Vector3(-0.7f, 0.7f, 2.25f)), carLight(car, "HeadLight_R", new Vector3(0.7f, 0.7f, 2.25f)) };
		lights.redLights = new Light[] { carLight(car, "RedLight_L", new Vector3(-0.7f, 0.8f, -2.25f)), carLight(car, "RedLight_R", new Vector3(0.7f, 0.8f, -2.25f)) };
		// The plate sits at z -2.26, just behind the rear face at -2.25.
		child(car, "Plate", new Vector3(0f, 0.5f, -2.26f)).AddComponent<Text>();

		// The hood camera has order 0 and the rear camera order 1. The rear camera turns 180° to
		// look backward and tilts 10° down.
		var hood = carCamera(car, "HoodCamera", 0, new Vector3(0f, 1.3f, 0.6f), Vector3.zero);
		// The mirror cameras are children of the hood camera, so they move with it and start
		// inactive along with it.
		hood.mirrorCamera = mirror(hood.gameObject, "MirrorCamera", new Vector3(0f, 0.1f, 0.3f));
		hood.mirrorLeftCamera = mirror(hood.gameObject, "MirrorLeftCamera", new Vector3(-1f, -0.2f, 0.3f));
		hood.mirrorRightCamera = mirror(hood.gameObject, "MirrorRightCamera", new Vector3(1f, -0.2f, 0.3f));
		hood.modeImages.Add(new Texture2D(64, 64));
		carCamera(car, "RearCamera", 1, new Vector3(0f, 1f, -2.3f), new Vector3(10f, 180f, 0f));
		return car;
	}

	/// <summary>
	/// Car lights start dark, with zero intensity and the component disabled.
	/// </summary>
	static Light carLight(GameObject car, string name, Vector3 position) {
		var l = child(car, name, position).AddComponent<Light>();
		l.intensity = 0f;
		l.enabled = false;
		return l;
	}

	// a car camera is off until CamManager selects it; its GameObject is named as its cameraName
	static CarCameraBase carCamera(GameObject car, string name, int order, Vector3 position, Vector3 eulerAngles) {
		var o = child(car, name, position);
		o.transform.localEulerAngles = eulerAngles;
		o.AddComponent<Camera>();
		var cam = o.AddComponent<CarCameraBase>();
		cam.cameraName = name;
		cam.order = order;
		o.SetActive(false);
		return cam;
	}

	/// <summary>
	/// A mirror camera is yawed 180° so it looks backward from the hood, and it stays inactive like
	/// its parent.
	/// </summary>
	static Camera mirror(GameObject hood, string name, Vector3 position) {
		var o = child(hood, name, position);
		o.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		var cam = o.AddComponent<Camera>();
		o.SetActive(false);
		return cam;
	}

	// trigger 3 x 2 x 6 m
	static GameObject parkingLot() {
		var lot = new GameObject("ParkingLot");
		var box = lot.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// With a center at y 1, the trigger reaches from the lot's pivot at ground level up to 2
		// m.
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(3f, 2f, 6f);
		lot.AddComponent<ParkingLot>();
		lot.AddComponent<ParkingLot_Intersection>();
		return lot;
	}

	// 2 x 2 x 2 m
	static GameObject obstacle() {
		var o = new GameObject("Obstacle");
		var box = o.AddComponent<BoxCollider>();
		// The same half-height center puts the obstacle's bottom at its pivot, spanning y 0 to 2.
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(2f, 2f, 2f);
		o.AddComponent<MeshRenderer>();
		return o;
	}

	static GameObject light(string name, string tag, GameObject_GraphicsQualityInfo.GraphicsQuality shadowsFrom) {
		var o = tagged(name, tag);
		o.AddComponent<Light>();
		o.AddComponent<GameObject_GraphicsQualityInfo>().shadows = shadowsFrom;
		return o;
	}

	static GameObject terrain(string name) {
		var o = new GameObject(name);
		o.AddComponent<Terrain>();
		return o;
	}

	static GameObject sceneCamera() {
		// The scene camera carries the MainCamera tag and a DORVANEX_ObjectPriority with priority
		// 10.
		var o = tagged("SceneCamera", "MainCamera");
		o.AddComponent<Camera>();
		o.AddComponent<DORVANEX_ObjectPriority>().priority = 10;
		return o;
	}

	static GameObject tagged(string name, string tag) {
		var o = new GameObject(name);
		o.tag = tag;
		return o;
	}

	static GameObject child(GameObject parent, string name, Vector3 localPosition) {
		var o = new GameObject(name);
		// The parent is set before the local position. Setting transform.parent keeps the world
		// position, so assigning localPosition afterwards makes the offset relative to the parent.
		o.transform.parent = parent.transform;
		o.transform.localPosition = localPosition;
		return o;
	}
}
