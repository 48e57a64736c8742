/*
 * Controls an orthographic camera's local position, keeping it inside a map rectangle through
 * finger drags, inertial sliding after release, and moves toward a target point. Adaptation must
 * run first to set the half view sizes HW and HH that every clamp uses, and SetMapRect supplies
 * the bounds. InitCameraMotion hooks OnLateUpdate into GameRootBehaviour.I's late-update event so
 * inertia is applied each frame, and DisposeCameraMotion unhooks it. Pointer drag events set the
 * dragging flag and the base positions that UpdateCameraPositionOnDrag reads to measure the drag
 * speed and then decay it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraMovable
{
    public float HW { get; protected set; }
    public float HH { get; protected set; }

    protected float mapXMax = 0;
    protected float mapXMin = 0;
    protected float mapYMax = 0;
    protected float mapYMin = 0;

    /// <summary>
    /// True between OnStartDragCamera and OnEndDragCamera, or until TryToStopDragCamera clears it.
    /// </summary>
    private bool IsCameraDraging;

    /// <summary>
    /// Smoothed camera velocity in local units per unscaled second; a nonzero value after release
    /// means inertia is still running.
    /// </summary>
    private Vector2 dragSpeed = Vector2.zero;
    // 鼠标按下的位置;
    private Vector2 startPressScreenPosition;
    // 镜头初始坐标;
    private Vector2 startCameraPos;
    // track for calculate speed;
    private Vector2 lastDragCameraPos;

    public const float Sensitivity = 1.0f;
    /// <summary>
    /// Fraction of speed left after one second of inertia, applied each frame as this value raised
    /// to the frame time.
    /// </summary>
    public const float DecelerationRate = 0.135f;
    public const float StaticSpeed = 0.05f;
    public bool isDragInertiaEnable = true;
    /// <summary>
    /// Sets the follow box size relative to the view: the box width is 0.4 * 2 * HW, which is 0.8
    /// HW.
    /// </summary>
    private const float STATIC_RATE = 0.4f;

    // 这种用地图编辑器给镜头设置一个点然后从配置里读取来进行摄像机镜头移动的方式;
    private Vector2 cameraMotionManPos;
    private Vector2 cameraMotionInitPos;
    private Camera Camera;
    private Transform CameraTrans;
    /// <summary>
    /// When true, SetCameraPosition puts the camera exactly on the target; when false it uses the
    /// follow box.
    /// </summary>
    private bool IsCenterModeOfCamera;

    public CameraMovable(Camera camera, bool IsCenterModeOfCamera)
    {
        this.Camera = camera;
        this.CameraTrans = camera.transform;
        this.IsCenterModeOfCamera = IsCenterModeOfCamera;
    }

    public void InitCameraMotion()
    {
        this.cameraMotionInitPos = CameraTrans.localPosition;
        GameRootBehaviour.I.OnLateUpdateEvents += OnLateUpdate;
    }

    public void DisposeCameraMotion()
    {
        GameRootBehaviour.I.OnLateUpdateEvents -= OnLateUpdate;
    }

    void SetCameraTargetPosition(Vector2 dest, bool followed)
    {
        // Killing without completing leaves the camera where any running tween had it, so a new
        // target replaces the old tween instead of competing with it.
        this.CameraTrans.DOKill(false);
        if (followed)
        {
            this.CameraTrans.DOLocalMove(dest, 0.3f, false);
        }
        else
        {
            this.CameraTrans.localPosition = dest;
        }
    }

    public void SetMapRect(Vector2 lb, float width, float height)
    {
        this.mapXMax = lb.x + width;
        this.mapXMin = lb.x;
        this.mapYMax = lb.y + height;
        this.mapYMin = lb.y;
    }

    public void SetMapRect(Vector2 lb, Vector2 size)
    {
        this.mapXMax = lb.x + size.x;
        this.mapXMin = lb.x;
        this.mapYMax = lb.y + size.y;
        this.mapYMin = lb.y;
    }

    /// <summary>
    /// In center mode the camera moves straight to pos. Otherwise it stays still while its center
    /// lies inside a box around pos, and moves toward that box only when the center falls outside
    /// it.
    /// </summary>
    public void SetCameraPosition(Vector2 pos, bool followed = false)
    {
        if (this.IsCenterModeOfCamera)
        {
            this.SetCameraTargetPosition(pos, followed);
        }
        else
        {
            float width = STATIC_RATE * 2 * HW;
            float height = STATIC_RATE * 2 * HH;
            // Example: HW 5, HH 8 and pos (10,10) give a box of size (4, 6.4) running from (8,
            // 6.8) to (12, 13.2).
            var staticRect = new Rect(pos - Vector2.Scale(new Vector2(width / 2, height / 2), Vector2.one), new Vector2(width, height));
            Vector2 oldpos = this.CameraTrans.localPosition;

            // 如果镜头中点超出了用于平滑地图移动的Rect, 则平滑移动回;
            if (!staticRect.Contains(oldpos))
            {
                // The camera's destination is whatever MathUtils.NearestRect returns for the box
                // and the current center, then clamped to the map.
                Vector2 newpos = MathUtils.NearestRect(staticRect, oldpos);
                // 修正坐标, 不要让移动镜头移动出界;
                newpos = this.CheckCameraPosition(newpos);
                // 还能移动的方向
                if (followed)
                {
                    // 判断移动对象是否在移动;
                    if (Vector2.Dot(newpos - oldpos, pos - this.cameraMotionManPos) >= 0)
                    {
                        // Reached when the dot product is zero or positive, meaning the camera's
                        // needed move does not oppose the target's move since cameraMotionManPos,
                        // so the camera follows and the new target is recorded.
                        this.cameraMotionManPos = pos;
                        SetCameraTargetPosition(newpos, true);
                        return;
                    }
                    else
                    {
                        // Here the target is moving against the camera's pull. If pos is still
                        // inside the current view rectangle (center minus (HW,HH), size
                        // (2HW,2HH)), the camera holds still and cameraMotionManPos is left
                        // unchanged.
                        Vector2 diff = new Vector2(HW, HH);
                        if (MathUtils.RectContains(oldpos - diff, diff * 2, pos))
                        {
                            return;
                        }
                        else
                        {
                            this.cameraMotionManPos = pos;
                            SetCameraTargetPosition(newpos, true);
                            return;
                        }
                    }
                }
                else
                {
                    // Without following, the camera jumps to the box edge at once.
                    this.cameraMotionManPos = pos;
                    SetCameraTargetPosition(newpos, followed);
                }
            }
        }
    }

    /// <summary>
    /// A call with only pos binds to this overload rather than to the optional-parameter one, so it
    /// always tweens.
    /// </summary>
    public void SetCameraPosition(Vector2 pos)
    {
        this.SetCameraPosition(pos, true);
    }

    void OnLateUpdate()
    {
        UpdateCameraPositionOnDrag();
    }

    protected virtual float GetStaticSpeed()
    {
        return StaticSpeed;
    }

    protected virtual Vector2 ConvertScreenDisplacementToWorld(Vector2 src)
    {
        return (src * Sensitivity) / 100f;
    }

    protected virtual Vector3 CheckCameraPosition(Vector3 pos)
    {
        // A map narrower than the view is centered; otherwise the center is clamped so the view's
        // edges stay inside the map. Example: x from 0 to 20 with HW 5 keeps x in [5, 15]. Before
        // Adaptation runs, HW and HH are 0, so the clamp range is the map itself.
        if (this.mapXMax - mapXMin < HW * 2)
        {
            pos.x = (mapXMax + mapXMin) / 2;
        }
        else
        {
            pos.x = Mathf.Clamp(pos.x, mapXMin + HW, mapXMax - HW);
        }

        if (mapYMax - mapYMin < HH * 2)
        {
            pos.y = (mapYMax + mapYMin) / 2;
        }
        else
        {
            pos.y = Mathf.Clamp(pos.y, mapYMin + HH, mapYMax - HH);
        }
        return pos;
    }

    public bool IsDraging()
    {
        // Inertial sliding counts as dragging only while inertia is enabled.
        return this.IsCameraDraging || (this.isDragInertiaEnable && this.dragSpeed != Vector2.zero);
    }

    public bool TryToStopDragCamera()
    {
        if (this.IsDraging())
        {
            this.IsCameraDraging = false;
            this.dragSpeed = Vector2.zero;
            return true;
        }
        return false;
    }

    public void OnClickDragCamera(PointerEventData evData)
    {
        // A tap while the camera is sliding stops it where it is.
        this.TryToStopDragCamera();
    }

    public void OnStartDragCamera(PointerEventData evData)
    {
        this.startCameraPos = this.CameraTrans.localPosition;
        this.startPressScreenPosition = evData.position;
        this.lastDragCameraPos = this.startCameraPos;
        this.IsCameraDraging = true;
        this.dragSpeed = Vector2.zero;
    }

    public void OnDragCamera(PointerEventData evData)
    {
        if (!this.IsCameraDraging)
            return;

        // Screen pixels are scaled to world units and subtracted, so the map follows the finger.
        // Example: a 200-pixel drag to the right moves the camera 2 units left of where the drag
        // began.
        Vector2 diff = evData.position - this.startPressScreenPosition;
        diff = this.ConvertScreenDisplacementToWorld(diff);
        Vector2 newPos = this.startCameraPos;
        newPos -= diff;
        newPos = this.CheckCameraPosition(newPos);
        this.CameraTrans.localPosition = newPos;
    }

    public void OnEndDragCamera(PointerEventData evData)
    {
        if (!this.IsCameraDraging)
            return;
        // The speed is left as measured, so UpdateCameraPositionOnDrag keeps sliding from it.
        this.IsCameraDraging = false;
    }

    protected void UpdateCameraPositionOnDrag()
    {
        if (!this.isDragInertiaEnable)
            return;

        Vector2 pos = this.CameraTrans.localPosition;
        // Unscaled time keeps drag speed and decay independent of Time.timeScale.
        float deltaTime = Time.unscaledDeltaTime;
        if (this.IsCameraDraging)
        {
            // Velocity is measured from the positions OnDragCamera sets, then smoothed: at 60 fps
            // each frame moves the speed about a sixth of the way toward the new reading.
            Vector2 speed = (pos - this.lastDragCameraPos)/deltaTime;
            this.dragSpeed = Vector2.Lerp(this.dragSpeed, speed, deltaTime * 10);
            this.lastDragCameraPos = pos;
        }
        else if (this.dragSpeed != Vector2.zero)
        {
            // Slow down over time
            this.dragSpeed *= Mathf.Pow(DecelerationRate, deltaTime);

            // Below 0.2 units per second on both axes the slide ends and the speed is zeroed,
            // which also makes IsDraging return false.
            if (Mathf.Abs(this.dragSpeed.x) < 0.2f && Mathf.Abs(this.dragSpeed.y) < 0.2f)
            {
                this.dragSpeed.x = 0;
                this.dragSpeed.y = 0;
                return;
            }
            else
            {
                // 让镜头继续滑动一段距离;
                pos += this.dragSpeed * deltaTime;
                // 修正坐标, 不要让镜头移动出界;
                pos = this.CheckCameraPosition(pos);
                this.CameraTrans.localPosition = pos;
            }
        }
    }

    public virtual void Adaptation()
    {
        float originalSize = Camera.orthographicSize;
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        // VirtualScreen.I's size, when present, replaces the real screen size.
        if (VirtualScreen.I != null)
        {
            screenSize = new Vector2(VirtualScreen.I.width, VirtualScreen.I.height);
        }
        float standard = 16.0f / 9;
        //这个是就是实际比例
        float now_apsect = screenSize.y / screenSize.x;

        //根据美术标准原画 16：9 进行相机orthographicSize的调整。   保持原画角度的完整显示。
        //当原画比例大于16：9的比例的时候。   当前屏幕的width=720（基准）；   根据比例  height同比例缩放
        if (now_apsect >= standard)
        {
            // Aspect here is height over width. At 16:9 portrait or taller, the view width is
            // fixed and the height grows. Example: originalSize 6.4 on a 1080x2340 screen gives HW
            // 3.6 and HH 7.8, and orthographicSize becomes 7.8.
            HW = originalSize * 720f / 1280;
            HH = HW * screenSize.y / screenSize.x;
            Camera.orthographicSize = HH;
        }
        else
        {
            // Wider screens keep orthographicSize and derive HW from it using the screen's
            // width-to-height ratio.
            HH = originalSize;
            HW = HH * screenSize.x / screenSize.y;
        }
    }

}
