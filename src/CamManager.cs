/*
 * Switches the player's view between camera scripts on one shared main camera and the camera
 * objects listed on the player car, and draws up to three mirror views on a timer. Start gathers
 * the CarCameraBase scripts on mainCamera and sorts them by order. Cameras are numbered across
 * that sorted list and then the car's CameraList, and stepping to the next camera moves from the
 * end of one list to the start of the other. ChangeCamera turns off every script, activates the
 * chosen object, updates the camera number and mode button, picks mirror cameras and restarts the
 * mirrorCamera coroutine. That coroutine gives each mirror a render texture and calls Render
 * itself, with LOD bias and fog changed only while it draws.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;

public class CamManager : MonoBehaviour {
    public static readonly string DEFAULT_CAMERA = "main";

	public CarCamera mainCamera;
    public bool useOrbitCamera;
    public bool useFixedCamera;
    
    public string currentCameraName { get; private set; }
    /// <summary>
    /// Null until Start runs, and ChangeCamera does nothing while it is null. The static helpers
    /// read the list through GameSession.camManager, not through the instance they are called on.
    /// </summary>
    private List<CarCameraBase> cameraOrder;

    public float mirrorLODBias = 0.3f;
    internal float dist = 10.0f;
    internal float height = 5.0f;
    public GameObject currentCamera;
    public Camera currentMirrorCamera;
    public UnityEngine.UI.RawImage mirrorImage;
    public Camera currentMirrorLeftCamera;
    public Camera currentMirrorRightCamera;
    public UnityEngine.UI.RawImage mirrorLeftImage;
    public UnityEngine.UI.RawImage mirrorRightImage;
    public int mirrorFogStart;
    public int mirrorFogEnd;

    /// <summary>
    /// Numbers run from 1, first through the scripts in cameraOrder and then on through the car's
    /// CameraList. With three scripts, a name at list index 1 gives 5. A name found in neither list
    /// gives 0.
    /// </summary>
    public static int getCameraNo(string cameraName) {
        int no = 1;
        foreach (CarCameraBase cam in GameSession.camManager.cameraOrder) {
            if (cam.cameraName == cameraName)
                return no;
            no++;
        }

        var list = GameSession.playerCar.gameObject.GetComponent<CameraList>();

        foreach (var cam in list.list) {
            if (cam.cameraName == cameraName)
                return no;
            no++;
        }
        return 0;
    }

    /// <summary>
    /// Gives the following camera, crossing from one list to the other. The last script in
    /// cameraOrder leads to the first CameraList entry, and the last CameraList entry leads back to
    /// cameraOrder[0]. If any step throws, for example for a name that nameToIndex lacks, the name
    /// is logged and cameraOrder[0] is returned.
    /// </summary>
    public static string getNextCameraName(string cameraName) {
        try {
            int i;
            // FirstOrDefault gives null when the name is not a main-camera script, and the search
            // then moves on to the car's list.
            CarCameraBase cam = GameSession.camManager.cameraOrder.Where(x => x.cameraName == cameraName).FirstOrDefault();
            if (cam != null) {
                int index = GameSession.camManager.cameraOrder.IndexOf(cam);
                i = index + 1;
                if (i < GameSession.camManager.cameraOrder.Count) {
                    return GameSession.camManager.cameraOrder[i].cameraName;
                } else if (i == GameSession.camManager.cameraOrder.Count) {
                    return GameSession.playerCar.gameObject.GetComponent<CameraList>().list[0].name;
                }
            }

            var list = GameSession.playerCar.gameObject.GetComponent<CameraList>();
            i = list.nameToIndex[cameraName] + 1;
            if (i < list.list.Count)
                return list.list[i].name;
            return GameSession.camManager.cameraOrder[0].cameraName;
        } catch {
            LogManager.Log("[CamManager] unknown camera name : " + cameraName);
            return GameSession.camManager.cameraOrder[0].cameraName;
        }
    }

    // Use this for initialization
    void Start () {
        /*
            Set CarCameraBase as camera order.
            The list of cameras is ordered by render order.
        */
        cameraOrder = new List<CarCameraBase>();
        foreach (CarCameraBase cam in mainCamera.GetComponents<CarCameraBase>()) {
            cameraOrder.Add(cam);
        }
        // OrderBy is a stable sort, so scripts with equal order keep the order in which
        // GetComponents returned them.
        cameraOrder = cameraOrder.OrderBy(x => x.order).ToList();

        // Makes sure the main camera has a CameraOrbit, so updateMainCarCamera has one to aim at
        // the car.
        if (mainCamera.GetComponent<CameraOrbit>() == null) {
            mainCamera.gameObject.AddComponent<CameraOrbit>();
        }
        // The main camera starts hidden, and ChangeCamera turns it on when one of its scripts is
        // chosen.
        mainCamera.gameObject.SetActive(false);
    }

    /// <summary>
    /// Places the main camera at the player car and points every CarCamera and CameraOrbit on it at
    /// the car's transform, whether or not that script is the enabled one.
    /// </summary>
    public void updateMainCarCamera(CarCameraBase mainCameraScript) {
        var rot = mainCameraScript.transform.rotation;
        // Only the y component of the quaternion is taken from the car. The camera keeps its own
        // x, z and w.
        rot.y = GameSession.playerCar.gameObject.transform.rotation.y;
        mainCameraScript.transform.rotation = rot;
        // Puts the camera 5 units straight above the car's position.
        mainCameraScript.transform.position = GameSession.playerCar.gameObject.transform.position + new Vector3(0.0f, 5.0f, 0.0f);

        foreach (var cam in mainCameraScript.GetComponents<CarCamera>()) {
            cam.playerCar = GameSession.playerCar.gameObject.transform;
        }

        foreach (var cam in mainCameraScript.GetComponents<CameraOrbit>()) {
            cam.target = GameSession.playerCar.gameObject.transform;
        }
    }

    public bool mirrorHighQuality = false;
    public bool mirror24bit = false;
    public bool mirrorOC = false;
    public int mirrorResolutionDivider = 1;
    public int mirrorAA = 1;
    public bool mirrorOS = true;
    /// <summary>
    /// Sets the delay between mirror renders. A value of 0 waits 0.001 s, a positive value waits
    /// 1/mirrorFPS seconds, and a negative value stops the loop after one pass.
    /// </summary>
    public float mirrorFPS;
    /// <summary>
    /// This flag is static, so every instance shares it. Only ChangeMode turns it on or off.
    /// </summary>
    private static bool sideMirrorEnabled;

    /// <summary>
    /// Outside developer mode, or in minimal mode, this is just the shared flag. Otherwise the
    /// developer menu's left toggle must also be on.
    /// </summary>
    private bool mirrorLeftEnabled {
        get {
            if (!GameDebug.developerMode) {
                return CamManager.sideMirrorEnabled;
            }

            if (GameSession.isMinimalMode) {
                return CamManager.sideMirrorEnabled;
            }

            return CamManager.sideMirrorEnabled && GameSession.menuController.developerMenu.mirrorLeftActiveToggle.isOn;
        }
    }
    /// <summary>
    /// Works the same way as mirrorLeftEnabled, but uses the developer menu's right toggle.
    /// </summary>
    private bool mirrorRightEnabled {
        get {
            if (!GameDebug.developerMode) {
                return CamManager.sideMirrorEnabled;
            }

            if (GameSession.isMinimalMode) {
                return sideMirrorEnabled;
            }

            return sideMirrorEnabled && GameSession.menuController.developerMenu.mirrorRightActiveToggle.isOn;
        }
    }

    /// <summary>
    /// Only mode 1 on the camera named "HoodCamera" turns the side mirrors on or off. Every call
    /// then reapplies the current camera, which rebuilds its mirror cameras and textures.
    /// </summary>
    public void ChangeMode(int no) {
        if (currentCameraName == "HoodCamera" && no == 1) {
            sideMirrorEnabled = !sideMirrorEnabled;
        }
        ChangeCamera(currentCameraName);
    }

    public void ChangeCamera(string cameraName) {
        if (this.cameraOrder == null)
            return;

        GameObject selectedCam = null;

        // Stopping by name matches the string used in StartCoroutine further down, so the running
        // mirror loop ends before its cameras change.
        StopCoroutine("mirrorCamera");
        // Logs the average milliseconds per render from the last run. For example, 0.5 s spread
        // over 100 renders logs 5.
        if (mirrorRenderCount > 0) LogManager.Log("[CamManager] render time mirror:" + (1000 * mirrorRenderTime / mirrorRenderCount)
                    + " leftMirror:" + (1000 * mirrorLeftRenderTime / mirrorLeftRenderCount)
                    + " rightMirror:" + (1000 * mirrorRightRenderTime / mirrorRightRenderCount));

        mirrorImage.gameObject.SetActive(false);
        mirrorLeftImage.gameObject.SetActive(false);
        mirrorRightImage.gameObject.SetActive(false);

        // Every script is turned off before at most one is turned back on, so no more than one
        // script on the main camera runs at a time.
        foreach (CarCameraBase cam in cameraOrder) {
            cam.enabled = false;
        }
        var selected = cameraOrder.Where(x => x.cameraName == cameraName).FirstOrDefault();
        if (selected != null) {
            selectedCam = mainCamera.gameObject;
            selected.enabled = true;
            selected.transform.parent = null;

            updateMainCarCamera(selected);

        } else {

            // A name that is not a main-camera script is looked up in the car's CameraList
            // instead.
            var list = GameSession.playerCar.gameObject.GetComponent<CameraList>();

            int i = list.nameToIndex[cameraName];
            selectedCam = list.list[i].gameObject;
        }

        if (selectedCam != null) {
            // The previous camera and its mirror cameras are turned off first. Choosing the same
            // camera again turns it off and then back on.
            if (currentCamera)
                currentCamera.SetActive(false);
            if (currentMirrorCamera)
                currentMirrorCamera.gameObject.SetActive(false);
            if (currentMirrorLeftCamera)
                currentMirrorLeftCamera.gameObject.SetActive(false);
            if (currentMirrorRightCamera)
                currentMirrorRightCamera.gameObject.SetActive(false);

            currentCameraName = cameraName;
            selectedCam.SetActive(true);
            currentCamera = selectedCam;

            InputManager.text_cameraNo.text = "" + getCameraNo(currentCameraName);

            // The mode button and mirrors are set up only for objects that have a CarCameraBase.
            // Any other camera leaves the mirror coroutine stopped.
            if (selectedCam.GetComponent<CarCameraBase>() != null) {
                InputManager.button_Camera_Mode1.gameObject.SetActive(false);
                if (selectedCam.GetComponent<CarCameraBase>().modeImages.Count > 1) {
                    Debug.LogError("[CamManager] camera mode count > UI button count");
                }
                // There is only one button. With several images, the last image's texture stays on
                // it, and with none the button stays hidden.
                foreach (Texture image in selectedCam.GetComponent<CarCameraBase>().modeImages) {
                    InputManager.button_Camera_Mode1.gameObject.SetActive(true);
                    InputManager.button_Camera_Mode1.GetComponentInChildren<UnityEngine.UI.RawImage>(true).texture = image;
                }

                currentMirrorCamera = selectedCam.GetComponent<CarCameraBase>().mirrorCamera;
                if (currentMirrorCamera) {
                    currentMirrorCamera.gameObject.SetActive(true);
                    // The object is turned on but its Camera component is left disabled, so it
                    // draws only when mirrorCamera calls Render.
                    currentMirrorCamera.enabled = false;
                }

                // A left mirror is used when side mirrors are enabled or when this camera has its
                // own left output image.
                if (mirrorLeftEnabled || selectedCam.GetComponent<CarCameraBase>().mirrorLeftOutput != null) {
                    currentMirrorLeftCamera = selectedCam.GetComponent<CarCameraBase>().mirrorLeftCamera;
                } else {
                    currentMirrorLeftCamera = null;
                }
                if (currentMirrorLeftCamera) {
                    currentMirrorLeftCamera.gameObject.SetActive(true);
                    currentMirrorLeftCamera.enabled = false;
                }

                if (mirrorRightEnabled || selectedCam.GetComponent<CarCameraBase>().mirrorRightOutput != null) {
                    currentMirrorRightCamera = selectedCam.GetComponent<CarCameraBase>().mirrorRightCamera;
                } else {
                    currentMirrorRightCamera = null;
                }
                if (currentMirrorRightCamera) {
                    currentMirrorRightCamera.gameObject.SetActive(true);
                    currentMirrorRightCamera.enabled = false;
                }
                StartCoroutine("mirrorCamera");
            }
        } else {
            LogManager.LogError("[CamManager] selected camera null");
        }
    }

    /// <summary>
    /// Makes a fresh render texture for each mirror on every camera switch, destroying the old one,
    /// sized to the image rect divided by mirrorResolutionDivider; a 400x200 rect with divider 2
    /// gives 200x100. Depth is 24 or 16 bits.
    /// </summary>
    void initMirrorCamera(Camera cam, UnityEngine.UI.RawImage image) {
        if (mirrorHighQuality) {
            // 高品質設定
            cam.renderingPath = RenderingPath.DeferredLighting;
            cam.clearFlags = CameraClearFlags.Skybox;
        } else {
            // 低品質設定
            cam.renderingPath = RenderingPath.VertexLit;
            cam.clearFlags = CameraClearFlags.SolidColor;
        }

        // In Unity a cull distance of 0 means the far clip plane is used. Here only layer 30 is
        // culled, beyond 20 units.
        float[] distances = new float[32];
        distances[30] = 20.0f;
        cam.layerCullDistances = distances;

        if (mirrorOS) {
            // 並べ替えする
            cam.opaqueSortMode = UnityEngine.Rendering.OpaqueSortMode.Default;
        } else {
            // 並べ替えをしない
            cam.opaqueSortMode = UnityEngine.Rendering.OpaqueSortMode.NoDistanceSort;
        }
        cam.useOcclusionCulling = mirrorOC;

        // レンダリング
        var rect = image.GetComponent<RectTransform>().rect;
        RenderTexture renderTexture;
        // The texture made for this camera on the last switch is not used again.
        Destroy(cam.targetTexture);
        renderTexture = new RenderTexture(Mathf.RoundToInt(rect.width / mirrorResolutionDivider), Mathf.RoundToInt(rect.height / mirrorResolutionDivider), mirror24bit ? 24 : 16);
        renderTexture.antiAliasing = mirrorAA;

        cam.targetTexture = renderTexture;
        image.texture = renderTexture;
        image.gameObject.SetActive(true);
    }

    /// <summary>
    /// These counters are reset each time the coroutine starts and are read by the log line in
    /// ChangeCamera.
    /// </summary>
    int mirrorRenderCount = 0;
    int mirrorLeftRenderCount = 0;
    int mirrorRightRenderCount = 0;
    float mirrorRenderTime = 0.0f;
    float mirrorLeftRenderTime = 0.0f;
    float mirrorRightRenderTime = 0.0f;

    public IEnumerator mirrorCamera() {
        Debug.Log("[CamManager] mirrorCamera started : divider:" + mirrorResolutionDivider + " fps:" + mirrorFPS + " highQuality:" + mirrorHighQuality + " 24bit:" + mirror24bit);
        // Counts the mirrors that were set up. With none, the loop below never runs and the
        // coroutine ends at once.
        int count = 0;
        if (currentMirrorCamera) {
            UnityEngine.UI.RawImage image;
            // Each mirror draws into the camera's own output image when it has one, and into the
            // manager's shared image when it does not.
            if (currentCamera.GetComponent<CarCameraBase>().mirrorOutput != null) {
                image = currentCamera.GetComponent<CarCameraBase>().mirrorOutput;
            } else {
                image = mirrorImage;
            }
            initMirrorCamera(currentMirrorCamera, image);
            count++;
        }
        if (currentMirrorLeftCamera) {
            UnityEngine.UI.RawImage image;
            if (currentCamera.GetComponent<CarCameraBase>().mirrorLeftOutput != null) {
                image = currentCamera.GetComponent<CarCameraBase>().mirrorLeftOutput;
            } else {
                image = mirrorLeftImage;
            }
            initMirrorCamera(currentMirrorLeftCamera, image);
            count++;
        }
        if (currentMirrorRightCamera) {
            UnityEngine.UI.RawImage image;
            if (currentCamera.GetComponent<CarCameraBase>().mirrorRightOutput != null) {
                image = currentCamera.GetComponent<CarCameraBase>().mirrorRightOutput;
            } else {
                image = mirrorRightImage;
            }
            initMirrorCamera(currentMirrorRightCamera, image);
            count++;
        }

        mirrorRenderCount = mirrorLeftRenderCount = mirrorRightRenderCount = 0;
        mirrorRenderTime = mirrorLeftRenderTime = mirrorRightRenderTime = 0.0f;

        while (count > 0) {
            // LOD bias and fog are global render settings, so they are saved here and restored
            // after the manual renders. The main view does not get the mirror settings.
            float defaultLodBias = QualitySettings.lodBias;
            QualitySettings.lodBias = mirrorLODBias;

            bool defaultFog = RenderSettings.fog;
            Color defaultFogColor = RenderSettings.fogColor;
            FogMode defaultFogMode = RenderSettings.fogMode;
            float defaultFogStartDistance = RenderSettings.fogStartDistance;
            float defaultFogEndDistance = RenderSettings.fogEndDistance;

            // Fog is replaced only when mirrorFogEnd is above 0. It becomes black linear fog from
            // mirrorFogStart to mirrorFogEnd.
            if (mirrorFogEnd > 0) {
                RenderSettings.fog = true;
                RenderSettings.fogColor = Color.black;
                RenderSettings.fogMode = FogMode.Linear;
                RenderSettings.fogStartDistance = mirrorFogStart;
                RenderSettings.fogEndDistance = mirrorFogEnd;
            }

            if (currentMirrorCamera != null) {
                mirrorRenderCount++;
                // Adds the wall-clock time each Render call takes to that mirror's total.
                float t = Time.realtimeSinceStartup;
                currentMirrorCamera.Render();
                mirrorRenderTime += Time.realtimeSinceStartup - t;
            }

            if (currentMirrorLeftCamera != null) {
                mirrorLeftRenderCount++;
                float t = Time.realtimeSinceStartup;
                currentMirrorLeftCamera.Render();
                mirrorLeftRenderTime += Time.realtimeSinceStartup - t;
            }

            if (currentMirrorRightCamera != null) {
                mirrorRightRenderCount++;
                float t = Time.realtimeSinceStartup;
                currentMirrorRightCamera.Render();
                mirrorRightRenderTime += Time.realtimeSinceStartup - t;
            }

            QualitySettings.lodBias = defaultLodBias;
            if (mirrorFogEnd > 0) {
                RenderSettings.fog = defaultFog;
                RenderSettings.fogColor = defaultFogColor;
                RenderSettings.fogMode = defaultFogMode;
                RenderSettings.fogStartDistance = defaultFogStartDistance;
                RenderSettings.fogEndDistance = defaultFogEndDistance;
            }

            // At 30 fps the wait is 1/30 s, about 0.033 s. At 0 the wait is 0.001 s, which in
            // practice means about once per frame. A negative value leaves the last image in the
            // textures.
            if (mirrorFPS == 0.0f) {
                yield return new WaitForSeconds(0.001f);
            } else if (mirrorFPS > 0.0f) {
                yield return new WaitForSeconds(1.0f / mirrorFPS);
            } else {
                break;
            }
        }
    }
}
