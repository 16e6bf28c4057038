/*
 * Draws finger-following scratch trails for NGUI drags and raises events about them. A large
 * BoxCollider placed in front of the object lets NGUI send OnDragStart, OnDrag and OnDragEnd here.
 * A drag claims a pooled LBScratchRender, tags it with the touch id and feeds it screen points
 * normalized to 0..1 on each move. OnPostRender draws every pooled render each frame, so a trail
 * keeps fading after the finger lifts until its render can be claimed again. A second pool holds
 * straight scratches made by AddScratch, mRenders[0] can trail a followed UIWidget, and drags can
 * test HitTarget along the moved segment to raise OnTriggerHit.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 随手指划动的划痕特效(挂在空物体上，新手指按下添加划痕特效，划动时是在划痕特效的最尾部添加点，把贝塞尔曲线插值拆分的节点加入到数组中根据每个点在数组中赋值透
/// 明度来渐渐消失，大概每跳渲染点数目60左右)Z UI专用
/// </summary>
public class LBScratch : MonoBehaviour
{
    /// <summary>
    /// Raised at most once per OnDrag, at the first 8-pixel sample along the drag that hits
    /// HitTarget. The force is the drag delta as a fraction of the screen size.
    /// </summary>
    public event EventTriggerHit OnTriggerHit = null;
    public delegate void EventTriggerHit(Vector2 force, Vector2 hitPoint, GameObject hitGo);

    /// <summary>
    /// Raised on every enabled drag step with the delta divided by screen width and height, so a
    /// 96-pixel move on a 1920-wide screen gives x = 0.05.
    /// </summary>
    public event EventMoving OnScratchDragMoving = null;
    public delegate void EventMoving(LBScratch sender, Vector2 force);

    /// <summary>
    /// Raised before a pooled render is claimed for the new touch.
    /// </summary>
    public event EventDrag OnScratchDragBegin = null;
    public delegate void EventDrag(LBScratch sender);

    /// <summary>
    /// Raised after the touch's render has been released and its particles stopped.
    /// </summary>
    public event EventDrag OnScratchDragEnd = null;

    /// <summary>
    /// 划痕特效基础宽度
    /// </summary>
    public float ScratchWith = 0.015f;

    /// <summary>
    /// 划痕特效上部颜色
    /// </summary>
    public Color TopColor = new Color(1f, 0.19f, 0f, 0.78f);

    /// <summary>
    /// 划痕特效下部颜色
    /// </summary>
    public Color BottomColor = new Color(1f, 0.19f, 0f, 0.78f);

    /// <summary>
    /// 划痕特效中部颜色
    /// </summary>
    public Color MidColor = new Color(1f, 1f, 1f, 1f);

    /// <summary>
    /// 划痕特效的Z值
    /// </summary>
    public float ZValue = 0f;
    /// <summary>
    /// 划痕特效保持长度
    /// </summary>
    public float ForwardLength = 0.02f;

    /// <summary>
    /// 划痕特效渐渐消失时间间隔
    /// </summary>
    public float DieoutTime = 0.02f;

    /// <summary>
    /// Lower bound on the trail's edge offset, passed to every drag render through
    /// SetRendersProperties, so the narrow tail segments still have some width.
    /// </summary>
    public float MinWith = 0.001f;

    /// <summary>
    /// 划痕特效射线打到的平面
    /// </summary>
    public float HitPlaneDis = 100f;

    /// <summary>
    /// 划痕打到的对象
    /// </summary>
    public GameObject HitTarget = null;

    /// <summary>
    /// Template emitter. Each new pooled render gets its own instantiated copy with emission off,
    /// and the template itself is only switched off here.
    /// </summary>
    public ParticleEmitter Effect = null;

    /// <summary>
    /// One material shared by every render in both pools, created in Awake from the
    /// LBShader/Scratch shader.
    /// </summary>
    protected Material mMaterial = null;

    /// <summary>
    /// Pool for drag trails and the follow trail. It grows when no entry is free and never shrinks,
    /// and index 0 is the entry used for following a widget.
    /// </summary>
    protected List<LBScratchRender> mRenders = new List<LBScratchRender>();

    /// <summary>
    /// Separate pool for AddScratch strokes, so they never take a render that a drag needs.
    /// </summary>
    protected List<LBScratchRender> mHitScratchs = new List<LBScratchRender>();

    protected BoxCollider mBoxCollider = null;

    /// <summary>
    /// Gates the drag handlers and rendering. Changing it through IsEnable also clears every trail.
    /// </summary>
    protected bool mIsEnable = true;

    /// <summary>
    /// When set, OnPostRender appends this widget's screen position to mRenders[0] each frame.
    /// mFollowOffset shifts that position by a fraction of the screen.
    /// </summary>
    protected UIWidget mFollow2DObject = null;
    protected Vector2 mFollowOffset;

    /// <summary>
    /// 唤醒函数
    /// </summary>
    void Awake()
    {
        this.mMaterial = new Material(Shader.Find("LBShader/Scratch"));
        if (this.Effect != null)
        {
            this.Effect.emit = false;
        }
        // Three renders are made up front so that mRenders[0] exists for Follow2DObject and
        // OnPostRender. The first one gets this component's properties right away.
        this.GetFreeRender();
        this.GetFreeRender();
        this.GetFreeRender();
        this.SetRendersProperties(this.mRenders[0]);
    }

    /// <summary>
    /// 设置master点的属性
    /// </summary>
    /// <param name="render"></param>
    protected void SetRendersProperties(LBScratchRender render)
    {
        render.SetProperties(this.mMaterial, this.ScratchWith, this.ForwardLength, this.BottomColor, this.TopColor, this.MidColor, this.ZValue, this.DieoutTime, this.MinWith);
    }

    /// <summary>
    /// 生成自由点
    /// </summary>
    /// <param name="list">点的集合</param>
    /// <returns>自由点</returns>
    protected LBScratchRender GenerateFreeRenderInScratchRenderList(List<LBScratchRender> list)
    {
        // Takes an entry that has at most two points left, so it draws nothing, and that no touch
        // has claimed. The loop does not break, so the last such entry wins.
        LBScratchRender render = null;
        for (int i = 0; i < list.Count; i++)
        {
            if (!list[i].CanRender() && !list[i].IsUsed)
                render = list[i];
        }
        // No entry is free, so a new one is created. The Effect template is cloned so that each
        // render moves its own particles.
        if (render == null)
        {
            render = new LBScratchRender();
            if (this.Effect != null)
            {
                render.Effect = GameObject.Instantiate(this.Effect.gameObject).GetComponent<ParticleEmitter>();
                render.Effect.emit = false;
                render.Effect.name = "ScratchRender--Effect";
            }
            list.Add(render);
        }
        return render;
    }
    /// <summary>
    /// 获取自由点
    /// </summary>
    /// <returns>自由点</returns>
    protected LBScratchRender GetFreeRender()
    {
        LBScratchRender render = GenerateFreeRenderInScratchRenderList(this.mRenders);
        return render;
    }

    /// <summary>
    /// 获取自由点
    /// </summary>
    /// <returns>自由点</returns>
    protected LBScratchRender GetFreeHitScratch()
    {
        LBScratchRender render = GenerateFreeRenderInScratchRenderList(this.mHitScratchs);
        return render;
    }
    /// <summary>
    /// 获取指定tag值的渲染点
    /// </summary>
    /// <param name="tag">唯一tag值</param>
    /// <returns>渲染点</returns>
    protected LBScratchRender GetCurrentRenderByTouchID(int tag)
    {
        // Returns the first render tagged with this touch id, or null when none has it, for
        // example for a drag that started while the component was disabled.
        LBScratchRender curRender = null;
        for (int i = 0; i < mRenders.Count; i++)
        {
            if (mRenders[i].Tag == tag)
            {
                curRender = mRenders[i];
                break;
            }
        }
        return curRender;
    }

    /// <summary>
    /// 刷新粒子效果的位置
    /// </summary>
    /// <param name="screenPosition">屏幕坐标点</param>
    /// <param name="emitter">粒子效果</param>
    protected void RefreshEffectPosition(Vector2 screenPosition, ParticleEmitter emitter)
    {
        if (emitter != null)
        {
            // Converts a screen pixel position to world space through the NGUI camera. The Vector2
            // argument gives a z of 0.
            emitter.transform.position = UICamera.mainCamera.ScreenToWorldPoint(screenPosition);
        }
    }

    /// <summary>
    /// 添加接收拖拽的碰撞盒
    /// </summary>
    void Start()
    {
        // This collider is what lets NGUI deliver drag events to this object. Its 999 by 999 size
        // covers the view, and its centre is moved HitPlaneDis along the object's forward axis.
        this.mBoxCollider = this.gameObject.AddComponent<BoxCollider>();
        this.mBoxCollider.size = new Vector3(999f, 999f);
        this.mBoxCollider.center = this.mBoxCollider.center + (this.gameObject.transform.forward * this.HitPlaneDis);
        // Applies an IsEnable value that was set before Start, when the collider did not exist
        // yet.
        this.mBoxCollider.enabled = this.mIsEnable;
    }

    /// <summary>
    /// 划痕是否可以执行
    /// </summary>
    public bool IsEnable
    {
        get { return this.mIsEnable; }
        set
        {
            this.mIsEnable = value;
            if (this.mBoxCollider != null)
            {
                this.mBoxCollider.enabled = this.mIsEnable;
            }
            // Clears on every change, true or false, so any trail in progress is dropped.
            this.Clear();
        }
    }
    /// <summary>
    /// 划痕屏幕跟随当前焦点进行移动
    /// </summary>
    /// <param name="follower">划痕遵循得到对象</param>
    public void Follow2DObject(UIWidget follower)
    {
        this.Follow2DObject(follower, Vector2.zero);
    }




    /// <summary>
    /// 划痕屏幕跟随当前焦点进行移动
    /// </summary>
    /// <param name="follower">划痕遵循得到对象</param>
    /// <param name="followOffsetInGL">遵循偏移比例</param>
    public void Follow2DObject(UIWidget follower, Vector2 followOffsetInGL)
    {
        // The offset is a fraction of the screen: (0.1, 0) on a 1920-pixel-wide screen moves the
        // point 192 pixels to the right.
        this.mFollowOffset = followOffsetInGL;
        this.mFollow2DObject = follower;

        // Null stops following and switches off the particles of mRenders[0]. OnDrag passes null
        // on every move, so any drag ends following.
        if (follower == null)
        {
            //解决语音画笔效果
            if (this.mRenders[0].Effect != null)
            {
                this.mRenders[0].Effect.emit = false;
            }
        }
        else
        {
            if (this.mRenders[0].Effect != null)
            {
                this.mRenders[0].Effect.emit = true;
                Vector2 screenPoint = UICamera.mainCamera.WorldToScreenPoint(this.mFollow2DObject.gameObject.transform.position);
                // Moves the particles to the followed point at once; OnPostRender keeps them there
                // on later frames.
                this.RefreshEffectPosition(screenPoint + new Vector2(this.mFollowOffset.x * Screen.width, this.mFollowOffset.y * Screen.height), this.mRenders[0].Effect);
            }
        }
    }
    /// <summary>
    /// 清除画刷上点
    /// </summary>
    public void Clear()
    {
        // Empties every trail in both pools and stops their particles. The Tag and IsUsed of drag
        // renders are left unchanged.
        for (int i = 0; i < this.mRenders.Count; i++)
        {
            this.mRenders[i].Clear();
        }
        for (int i = 0; i < this.mHitScratchs.Count; i++)
        {
            this.mHitScratchs[i].Clear();
        }
        if (this.Effect != null)
        {
            this.Effect.emit = false;
        }
    }

    /// <summary>
    /// 画笔渲染
    /// </summary>
    public void AddScratch(Vector2 star, Vector2 end)
    {
        // Defaults: a yellow stroke with width and forward length 0.01 that drops one point every
        // 0.03 seconds.
        this.AddScratch(star, end, 0.01f, 0.01f, Color.yellow, Color.yellow, Color.yellow, 0f, 0.03f, 0.001f);
    }
    /// <summary>
    /// 画笔渲染
    /// </summary>
    /// <param name="star">起点</param>
    /// <param name="end">终点</param>
    public void AddScratch(Vector2 star, Vector2 end, float with, float forwardLength, Color bottomColor, Color topColor, Color midColor, float zvalue, float dieoutTime, float minWith)
    {
        // A hit scratch is reused only after it has faded to two points, so calls that overlap in
        // time get separate renders.
        LBScratchRender render = this.GetFreeHitScratch();
        // Properties are set per stroke here. OnPostRender only re-applies properties to mRenders,
        // so these values stay.
        render.SetProperties(this.mMaterial, with, forwardLength, bottomColor, topColor, midColor, zvalue, dieoutTime, minWith);
        render.AddScratch(star, end);
    }

    /// <summary>
    /// 鼠标点击拖拽开始清除数据
    /// </summary>
    void OnDragStart()
    {
        if (!this.mIsEnable)
        {
            return;
        }
        if (this.OnScratchDragBegin != null)
        {
            this.OnScratchDragBegin(this);
        }
        // Claims a free render for this touch and empties it, so the new trail does not join an
        // old one.
        LBScratchRender render = this.GetFreeRender();
        render.IsUsed = true;
        render.Tag = UICamera.currentTouchID;
        render.Clear();
    }

    /// <summary>
    /// 鼠标点击拖拽开始的结束后
    /// </summary>
    void OnDragEnd()
    {
        if (!this.mIsEnable)
        {
            return;
        }
        // The render stays in the pool and keeps fading. With IsUsed false and Tag cleared, it can
        // be claimed again once it has at most two points.
        LBScratchRender render = this.GetCurrentRenderByTouchID(UICamera.currentTouchID);
        if (render != null)
        {
            render.IsUsed = false;
            render.Tag = int.MinValue;
        }
        if (render != null && render.Effect != null)
        {
            render.Effect.emit = false;
        }
        if (this.OnScratchDragEnd != null)
        {
            this.OnScratchDragEnd(this);
        }
    }

    /// <summary>
    /// 当开始拖拽的时候
    /// </summary>
    /// <param name="delta">偏移量</param>
    void OnDrag(Vector2 delta)
    {
        if (!this.mIsEnable)
        {
            return;
        }
        //根据当前触摸点的索引idx得到点，并添加更新时刻该索引点的坐标位置
        LBScratchRender render = this.GetCurrentRenderByTouchID(UICamera.currentTouchID);
        if (render != null)
        {
            // Points are stored as fractions of the screen, which matches the 0..1 space that
            // GL.LoadOrtho uses when drawing.
            render.AddNewPoint(new Vector2(UICamera.currentTouch.pos.x / Screen.width, UICamera.currentTouch.pos.y / Screen.height));
        }
        //关闭屏幕跟随功能
        this.Follow2DObject(null);
        //跟踪刷新粒子效果
        if (render != null && render.Effect != null)
        {
            render.Effect.emit = true;
            this.RefreshEffectPosition(UICamera.currentTouch.pos, render.Effect);
        }
        if (this.OnScratchDragMoving != null)
        {
            this.OnScratchDragMoving(this, new Vector2(delta.x / Screen.width, delta.y / Screen.height));
        }
        // Walks the moved segment from the previous touch position in 8-pixel steps. With delta
        // (20, 0), deltaMag is 20 and i takes 0, 8 and 16, so samples lie 12 and 4 pixels behind
        // the touch and 4 ahead of it.
        if (this.HitTarget != null)
        {
            Vector2 screenPoint = UICamera.currentTouch.pos - delta;
            Vector2 d = delta.normalized;
            int deltaMag = (int)delta.magnitude;
            for (float i = 0f; i <= deltaMag; i += 8)
            {
                screenPoint = screenPoint + d * 8;
                if (WJUtils.IsScreenPointHitGameObject(screenPoint, this.HitTarget, true))
                {
                    if (this.OnTriggerHit != null)
                    {
                        this.OnTriggerHit(new Vector2(delta.x / Screen.width, delta.y / Screen.height), screenPoint, this.HitTarget);
                    }

                    break;
                }
            }
        }
    }

    /// <summary>
    /// 在渲染任何物体之后做的渲染操作
    /// </summary>
    void OnPostRender()
    {
        // Unity calls this after a camera finishes rendering, so the trails are drawn over the
        // frame with GL immediate mode.
        if (IsEnable)
        {
            if (this.mFollow2DObject != null)
            {
                // Follow trail: one point per rendered frame at the widget position plus the
                // offset, normalized like drag points.
                Vector2 p = UICamera.mainCamera.WorldToScreenPoint(this.mFollow2DObject.gameObject.transform.position);
                p = p + new Vector2(this.mFollowOffset.x * Screen.width, this.mFollowOffset.y * Screen.height);
                this.mRenders[0].AddNewPoint(new Vector2(p.x / Screen.width, p.y / Screen.height));
                this.RefreshEffectPosition(p, this.mRenders[0].Effect);
            }
            // Hit scratches are drawn first, so drag trails appear over them.
            for (int i = 0; i < this.mHitScratchs.Count; i++)
            {
                this.mHitScratchs[i].Render();
            }
            for (int i = 0; i < this.mRenders.Count; i++)
            {
                // Re-applying the inspector values every frame means edits to width, colors or
                // timing show on live trails.
                this.SetRendersProperties(this.mRenders[i]);
                this.mRenders[i].Render();
            }
        }
    }

}
