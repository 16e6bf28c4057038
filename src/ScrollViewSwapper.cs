/*
 * Shows a long list of data in an NGUI scroll view by placing items on a fixed grid of cells and
 * keeping only enough item objects for the visible region. Add, ClearData and the property setters
 * mark the component dirty. The next Update then unbinds every item object, recomputes each data's
 * cell position and the content bounds widget, and parks free objects off screen. It then binds
 * the cells that the panel's corners now cover. Binding reuses the nearest free object or asks
 * OnCreateSubItem for a new one, and tells it about its data by SendMessage. Removal animates
 * items out and the rest into place, blocking input and pausing Update until the tweens end.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

//-------------------------------------------------
// ScrollView翻转器
//  挂接到UIScrollView孩子结点中，功能:
//  1)不再使用ScrollView自带的定位计算
//  2)改为采用scrollview当前可视范围来按照格子的尺寸挑选子项结点进行定位显示
//  3)降低了显示子项的存在总数
//-------------------------------------------------
public class ScrollViewSwapper : MonoBehaviour
{
    //---------------------
    // 产生子项唯一依赖事件
    public ED_0Param_Return<GameObject> OnCreateSubItem = null;

    //---------------------
    // 单行(或单列)最大格子数量
    [SerializeField]
    protected int mMaxColumn = 512;
    // 格子宽度
    [SerializeField]
    protected float mCellWidth = 128f;
    // 格子高度
    [SerializeField]
    protected float mCellHeight = 128f;

    //---------------------
    // 注意:如果子项采用了关键数据驱动，需要明确的在UI逻辑中把此项赋值为true！！
    // 脏读标记
    public bool IsDirty = true;

    //---------------------
    // 可重用子项缓冲数据
    private List<BufferInfo> mItemBuffer = new List<BufferInfo>();

    // 列队元素数据(按照 Top-Left to Right/Down -> Bottom-Right)
    private List<DataInfo> mDatas = new List<DataInfo>();

    // 绑定的scrollview
    private UIScrollView mScrollView = null;

    // 绑定的内容范围控制器
    private UIWidget mBoundWidget = null;

    // 正在进行列队删除动作
    private bool mIsRemoving = false;

    // 事件屏蔽
    private UIPanel mEventMask = null;

    //-------------------------------------------------
    // DataInfo class
    protected class DataInfo
    {
        /// <summary>
        /// Buffer and BufferInfo.DataRef are kept as a pair: while an item object shows this data,
        /// each points at the other. Add passes Vector2.zero as the position, which ResetCellRegion
        /// overwrites with the real cell on the next dirty pass.
        /// </summary>
        public DataInfo(Vector2 pos, System.Object data)
        {
            this.Position = pos;
            ItemData = data;
            Buffer = null;
        }

        // 数据对象
        public System.Object ItemData;

        // 显现次数
        public int ShowTimes = 0;

        // buffer
        public BufferInfo Buffer = null;

        // 归位容器:当前项数据对应正确应当显示的本地位置
        public Vector2 Position = Vector2.zero;
    }

    //-------------------------------------------------
    // BufferInfo class
    protected class BufferInfo
    {
        /// <summary>
        /// An entry whose DataRef is null is free: GetBuffer may reuse it, and
        /// MoveInvalidItemBufferToOutSide parks it off screen.
        /// </summary>
        public BufferInfo(Transform trans, DataInfo dataRef)
        {
            this.Trans = trans;
            this.DataRef = dataRef;
        }

        // 缓冲结点
        public Transform Trans = null;

        // 绑定数据
        public DataInfo DataRef = null;
    }

    //-------------------------------------------------
    public int MaxColumn
    {
        get
        {
            return this.mMaxColumn;
        }
        set
        {
            // Clamped to at least 1 because ResetCellRegion divides and takes the remainder by it;
            // with 512 columns, item 700 goes to row 1, column 188.
            this.mMaxColumn = Mathf.Max(value, 1);
            IsDirty = true;
        }
    }

    //-------------------------------------------------
    public float CellWidth
    {
        get
        {
            return this.mCellWidth;
        }
        set
        {
            this.mCellWidth = Mathf.Max(value, 1f);// 防止nan异常的出现
            IsDirty = true;
        }
    }

    //-------------------------------------------------
    public float CellHeight
    {
        get
        {
            return this.mCellHeight;
        }
        set
        {
            // Also divides the visible rows in SwapperUpdate, so it is kept at 1 or more like the
            // width.
            this.mCellHeight = Mathf.Max(value, 1f);
            IsDirty = true;
        }
    }

    //-------------------------------------------------
    void Update()
    {
        // While a removal animation runs, tweens move the item objects, so no rebuild or rebinding
        // runs until OnRemovingCompleted clears the flag.
        if (mIsRemoving)
        {
            return;
        }

        DirtyTest();
        SwapperUpdate();
    }

    //-------------------------------------------------
    void Awake()
    {
        // Every other pass reads mScrollView and its panel without a null check, so this component
        // has to sit below a UIScrollView.
        mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
    }

    //-------------------------------------------------
    // Desc: 清理
    void OnDestroy()
    {
        // The mask panel is created under UI Root rather than under this object, so it has to be
        // destroyed here explicitly.
        if (mEventMask)
            Destroy(mEventMask.gameObject);
    }

    //-------------------------------------------------
    // Desc: 脏读
    protected void DirtyTest()
    {
        // Order matters: all buffers are unlinked first, then ResetCellRegion clears every data's
        // Buffer, so both sides of the link are empty before SwapperUpdate rebinds. The unlinked
        // items are parked out of view, so those not rebound show no stale data.
        if (IsDirty)
        {
            // Without a factory GetBuffer would call a null delegate; the fallback logs a warning
            // and yields an empty placeholder object instead.
            if (OnCreateSubItem == null)
                OnCreateSubItem = VirtualCreateTempGameObject;

            // 清空已使用缓冲
            ResetBufferToCanUse();

            // 重置位置
            ResetCellRegion(true, true);
            // Parks every item object left unbound by the reset; SwapperUpdate in the same Update
            // then binds the visible cells from these free objects.
            MoveInvalidItemBufferToOutSide();


            // ok 
            IsDirty = false;
        }
    }

    //-------------------------------------------------
    // Desc:交换器核心
    protected void SwapperUpdate(List<BufferInfo> newBuffer = null)
    {
        // 获得本地坐标轴的四个角
        Vector2 localLT = transform.worldToLocalMatrix.MultiplyPoint(mScrollView.panel.worldCorners[1]);
        // worldCorners[1] is the panel's top-left and [3] its bottom-right corner, both taken into
        // this transform's space, where cell centres lie.
        Vector2 localRB = transform.worldToLocalMatrix.MultiplyPoint(mScrollView.panel.worldCorners[3]);

        // 计算当前可见区域
        var localMin = localLT + new Vector2(-CellWidth * 0.5f, CellHeight * 0.5f);
        // The view is widened by half a cell on every side, so an item is kept while part of its
        // cell may still show; localMin is the top-left and localMax the bottom-right, with y
        // growing upward.
        var localMax = localRB + new Vector2(CellWidth * 0.5f, -CellHeight * 0.5f);


        //------------------------ 回收失效数据
        foreach (var buffer in mItemBuffer)
        {
            var localPos = buffer.Trans.localPosition;
            // Only bound objects are tested; an object outside the widened view loses its data
            // link on both sides and becomes free for GetBuffer below.
            if (buffer.DataRef != null)
            {
                if (localPos.x < localMin.x || localPos.x > localMax.x || localPos.y < localMax.y || localPos.y > localMin.y)
                {
                    buffer.DataRef.Buffer = null;
                    buffer.DataRef = null;
                }
            }
        }

        //-------------------------插入子数据
        // 获得可见区域要求显示的数据
        int col_min;// 列左
        int col_max;// 列右
        int row_min;// 行左
        int row_max;// 行右
        int countOfData = mDatas.Count;
        {
            // Cell centres sit at multiples of the cell size, so adding half a cell before
            // flooring gives the column whose span holds the edge: with width 128, an edge at x =
            // 200 gives floor(0.5 + 1.5625) = 2.
            col_min = Mathf.FloorToInt(0.5f + localLT.x / CellWidth);
            col_max = Mathf.FloorToInt(0.5f + localRB.x / CellWidth);

            // Rows grow downward while y falls, hence the negated ratio: with height 128, an edge
            // at y = -200 gives ceil(-0.5 + 1.5625) = 2, and an edge above the first row gives a
            // negative row that the loop skips.
            row_min = Mathf.CeilToInt(-0.5f - localLT.y / CellHeight);
            row_max = Mathf.CeilToInt(-0.5f - localRB.y / CellHeight);
        }

        int rowBase = 0;
        int index = 0;
        for (int i = row_min; i <= row_max; i++)
        {
            if (i < 0)
                continue;

            // Data are laid out row by row, MaxColumn per row, so the flat index is row ×
            // MaxColumn + column, the inverse of ResetCellRegion's % and /.
            rowBase = MaxColumn * i;
            for (int j = col_min; j <= col_max; j++)
            {
                // Columns at or beyond MaxColumn hold no data even when the view is wider than the
                // grid.
                if (j < 0 || j >= MaxColumn)
                    continue;

                index = rowBase + j;
                if (index < 0 || index >= countOfData)
                    continue;

                DataInfo dataRef = mDatas[index];
                // Cells that still hold their object are left alone, so the messages fire only
                // when a data gains an object.
                if (dataRef.Buffer == null)
                {
                    dataRef.Buffer = GetBuffer(dataRef, dataRef.Position);

                    // 通知子项显示行为事件
                    dataRef.Buffer.Trans.SendMessage("OnDataEnter", ++dataRef.ShowTimes, SendMessageOptions.DontRequireReceiver);
                    // It follows OnDataEnter, which received the incremented ShowTimes, the number
                    // of times this data has been given an object; this message hands over the
                    // data itself.
                    dataRef.Buffer.Trans.SendMessage("OnDataChanged", dataRef.ItemData);

                    // OnMovingCompleted passes a list to learn which objects were bound in this
                    // pass, so it can fade exactly those in.
                    if (newBuffer != null)
                        newBuffer.Add(dataRef.Buffer);
                }
            }
        }
    }

    //-------------------------------------------------
    // Desc:获得一个不被使用的缓冲对象
    protected BufferInfo GetBuffer(DataInfo dataRef, Vector2 localPos)
    {
        BufferInfo ret = null;
        float minLength = float.MaxValue;

        // 找到最适合的空闲子项进行重用
        Vector2 childPos;
        float distance;
        // Among free objects the one closest to the target cell wins by squared distance, the
        // first found on ties.
        foreach (var buffer in mItemBuffer)
        {
            if (buffer.DataRef == null)
            {
                childPos = buffer.Trans.localPosition;
                distance = Vector2.SqrMagnitude(childPos - localPos);
                if (distance < minLength)
                {
                    minLength = distance;
                    ret = buffer;
                }
            }
        }

        // With no free object, a new one is made through OnCreateSubItem, parented here with
        // identity rotation and unit scale, and added to the pool.
        if (ret == null)
        {
            // 虚拟：创建新的
            var newChild = OnCreateSubItem();
            if (!newChild.activeSelf)
                newChild.SetActive(true);
            var newTrans = newChild.transform;
            newTrans.parent = gameObject.transform;
            newTrans.localRotation = Quaternion.identity;
            newTrans.localScale = Vector3.one;
            newTrans.localPosition = localPos;

            // 创建buffer
            ret = new BufferInfo(newTrans, dataRef);
            mItemBuffer.Add(ret);

            return ret;
        }
        else
        {
            // 施工
            ret.DataRef = dataRef;
            // Only the object side is linked here; SwapperUpdate stores the returned entry in
            // dataRef.Buffer to complete the pair.
            ret.Trans.localPosition = localPos;
            return ret;
        }
    }

    //-------------------------------------------------
    // Desc:重置缓冲可用标记
    protected void ResetBufferToCanUse()
    {
        // 清空已使用缓冲
        for (int i = 0, c = mItemBuffer.Count; i < c; i++)
            mItemBuffer[i].DataRef = null;
    }

    //-------------------------------------------------
    // Desc:重置范围区域
    // 1.重新计算action范围
    // 2.重新计算ScrollView内容范围:通知ScrollView更新显示区域
    // 3.重置格子对应的数据
    protected void ResetCellRegion(bool resetScrollViewPosition, bool clearDataBuffer)
    {
        // With data present, each data's cell position and the content bounds are rebuilt; with
        // none, the bounds widget is removed.
        if (mDatas.Count > 0)
        {
            // 计算行为区(注意Y坐标轴反向)
            Vector2 minVct = new Vector2(-CellWidth * 0.5f, CellHeight * 0.5f);
            Vector2 maxVct = minVct;

            // 生成每个数据项的归位坐标集合
            for (int i = 0; i < mDatas.Count; i++)
            {
                // Row-major layout with y going down: with MaxColumn 4 and 128-pixel cells, item 6
                // goes to column 2, row 1, at (256, -128).
                mDatas[i].Position = new Vector2((CellWidth) * (i % MaxColumn), (-CellHeight) * (i / MaxColumn));
                // RemoveList passes false so items keep their objects and can tween to their new
                // cells.
                if (clearDataBuffer)
                    mDatas[i].Buffer = null;

                // 计算行为范围
                maxVct.x = Mathf.Max(maxVct.x, mDatas[i].Position.x);
                maxVct.y = Mathf.Min(maxVct.y, mDatas[i].Position.y);
            }

            // minVct and maxVct now bound the outer edges of all cells: with 3 items in one row of
            // 128-pixel cells, x runs from -64 to 320, giving width 384 and height 128.
            maxVct += new Vector2(CellWidth * 0.5f, -CellHeight * 0.5f);

            // 数据漏出处理:让碎屑填充可是区域
            // 处理竖直方向滚动
            if (mScrollView.canMoveVertically && (minVct.y - maxVct.y) < mScrollView.panel.height)
            {
                // Content shorter than the panel is stretched downward to the panel height: with a
                // panel height of 400 and 128 of content, 272 is added.
                float delta = mScrollView.panel.height - (minVct.y - maxVct.y);
                maxVct.y -= delta;
            }

            // 处理水平方向滚动
            if (mScrollView.canMoveHorizontally && (maxVct.x - minVct.x) < mScrollView.panel.width)
            {
                // The same for horizontal scrolling, extending the right edge to the panel width.
                float delta = mScrollView.panel.width - (maxVct.x - minVct.x);
                maxVct.x += delta;
            }


            //-------------- 绑定范围控制器，由容器中心点和容器尺寸来修正bounds
            // 重置范围控制器
            Vector3 region = (maxVct + minVct) * 0.5f;
            // The widget is created once, behind the items at depth -1, giving the scroll view a
            // widget spanning the whole content; its collider with UIDragScrollView lets drags on
            // empty space scroll the view.
            if (mBoundWidget == null)
            {
                var go = new GameObject("_BoundWidget");
                go.transform.parent = transform;
                go.layer = gameObject.layer;
                mBoundWidget = go.AddComponent<UIWidget>();
                mBoundWidget.transform.localRotation = Quaternion.identity;
                mBoundWidget.transform.localScale = Vector3.one;
                mBoundWidget.depth = -1;
                mBoundWidget.gameObject.AddComponent<BoxCollider>();
                mBoundWidget.gameObject.AddComponent<UIDragScrollView>();
            }

            // Sizes are truncated to whole pixels, and the collider is matched to the widget each
            // time.
            mBoundWidget.width = (int)(maxVct.x - minVct.x);
            mBoundWidget.height = (int)(minVct.y - maxVct.y);
            mBoundWidget.transform.localPosition = region;
            mBoundWidget.GetComponent<BoxCollider>().size = new Vector2(mBoundWidget.width, mBoundWidget.height);

            // Dirty rebuilds pass true to snap the view back to its start; RemoveList passes false
            // and leaves the current scroll position.
            if (resetScrollViewPosition)
            {
                // 强制复位
                mScrollView.ResetPosition();
            }
        }
        else
        {
            if (mBoundWidget)
            {
                Destroy(mBoundWidget.gameObject);
                mBoundWidget = null;
            }
        }
    }

    //-------------------------------------------------
    // Desc:Remove 渐出式
    protected void FadeoutItem(Transform trans, float duration)
    {
        var widget = trans.GetComponent<UIWidget>();
        if (widget != null)
        {
            // Earlier alpha tweens on this widget, which use the widget as id, are killed so they
            // don't fight this one.
            DOTween.Kill(widget);
            DOTween
                .To(() => { return widget.alpha; }, (a) => { widget.alpha = a; }, 0.0f, duration)
                .SetEase(Ease.Linear)
                .SetId(widget);
        }

        trans.DOKill();
        // The object is destroyed when the shrink ends, so a faded-out item is not returned to the
        // pool; RemoveList drops it from the pool first.
        trans.DOScale(0.15f, duration)
            .SetEase(Ease.InOutSine)
            .OnComplete(() => { Destroy(trans.gameObject); });
    }

    //-------------------------------------------------
    // Desc:Add 渐入式
	protected void FadeinItem(Transform trans, float duration)
	{
		var widget = trans.GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = 0;
            DOTween.Kill(widget);
            DOTween
			.To(()=>{return widget.alpha;},(a)=>{widget.alpha = a;}, 1f, duration)
            .SetEase(Ease.Linear)
            .SetId(widget);
		}
		
		trans.localRotation = Quaternion.identity;
		// The item starts transparent and at 15% scale, then tweens to full alpha and unit scale
		// over the same duration.
		trans.localScale = Vector3.one * 0.15f;
		trans.DOKill();

		trans.DOScale(1, duration)
			.SetEase(Ease.InOutSine);
    }

    //-------------------------------------------------
    // Desc:事件屏蔽
    protected void EnableEvent(bool b)
    {
        // The mask is active while events are disabled: EnableEvent(false) shows it and
        // EnableEvent(true) hides it.
        if (mEventMask == null)
        {
            // Built once under the object named UI Root at depth 999, with a 9999-square collider
            // that catches touches over a large area.
            mEventMask = NGUITools.AddChild<UIPanel>(GameObject.Find("UI Root"));
            mEventMask.name = "ScrollView-Swapper-Event-Mask";
            mEventMask.depth = 999;
            // 无碰撞包围太难处理，直接填个超大的覆盖了
            NGUITools.AddChild<UIWidget>(mEventMask.gameObject).gameObject.AddComponent<BoxCollider>().size = new Vector3(9999, 9999);
        }

        // 屏蔽事件
        mEventMask.gameObject.SetActive(!b);
    }

    //-------------------------------------------------
    // Desc:移除一个列表(会遍历ScrollView的孩子结点是否跟选择匹配，若是，则移除其可见性子对象)
    protected void RemoveList(List<System.Object> datas)
    {
        // 查出需要被移除的列队
        List<DataInfo> removeDataList = new List<DataInfo>();
        // Matching uses == on System.Object, that is, reference identity. Each matched value is
        // taken out of datas, so it removes at most one entry, the first in list order; the break
        // right after Remove stops the inner foreach before it enumerates the changed list.
        foreach (var dataInfo in mDatas)
        {
            foreach (var data in datas)
            {
                if (dataInfo.ItemData == data)
                {
                    datas.Remove(data);
                    removeDataList.Add(dataInfo);
                    break;
                }
            }
        }

        // 动态删除速度
        float duration = 0f;

        // 根据每个数据，将其item子项渐出干掉（仅仅移除：有了引用的数据）
        foreach (var removeData in removeDataList)
        {
            // Only data that own an object fade out; the others simply leave the list. The object
            // is taken out of the pool before fading, since FadeoutItem destroys it.
            mDatas.Remove(removeData);
            if (removeData.Buffer != null)
            {
                mItemBuffer.Remove(removeData.Buffer);
                FadeoutItem(removeData.Buffer.Trans, 0.15f);
                duration = 0.15f;
            }
        }

        // 让剩下的项做重新归队的位置动画，本体：①定格位置如果变化了则进行动画②动画：缓入缓出
        ResetCellRegion(false, false);
        // Positions were just recomputed with the gap closed; each item still holding an object
        // slides to its new cell over 0.3 s.
        foreach (var dataInfo in mDatas)
        {
            if (dataInfo.Buffer != null)
            {
                var localPos = (Vector2)dataInfo.Buffer.Trans.localPosition;
                if (localPos != dataInfo.Position)
                {
                    dataInfo.Buffer.Trans.DOLocalMove(dataInfo.Position, 0.3f, false)
                        .SetEase(Ease.InOutSine);
                    duration = 0.3f;
                }
            }
        }

        // 来个动画时序移动效果吧:屏蔽触摸事件直至动画结束
        if (duration > 0)
        {
            // duration holds the last value set: 0.3 s if anything moves, else 0.15 s for fades;
            // Update pauses and input is masked until OnMovingCompleted runs 0.05 s after that.
            mIsRemoving = true;
            EnableEvent(false);
            Invoke("OnMovingCompleted", duration + 0.05f);
        }
        else
        {
            // Nothing animates, so free objects are parked at once; cells exposed by the removal
            // are bound by the next Update.
            MoveInvalidItemBufferToOutSide();
        }
    }

    //-------------------------------------------------
    private void OnMovingCompleted()
    {
        // 动态增补数据:重用子项会再被挑中？
        List<BufferInfo> newBufferList = new List<BufferInfo>();
        // Cells brought into view by the shift are bound now; their objects start invisible and
        // grow in, and the finish waits for the 0.15 s fade.
        SwapperUpdate(newBufferList);
        if (newBufferList.Count > 0)
        {
            foreach (var buffer in newBufferList)
            {
                FadeinItem(buffer.Trans, 0.15f);
            }
            Invoke("OnRemovingCompleted", 0.15f);
        }
        else
        {
            OnRemovingCompleted();
        }
    }

    //-------------------------------------------------
    private void OnRemovingCompleted()
    {
        // 将不再用于buffer移除到看不到的区域，规避新建
        MoveInvalidItemBufferToOutSide();
        mIsRemoving = false;
        mScrollView.Press(false);
        EnableEvent(true);
    }

    //-------------------------------------------------
    // Desc:将无引用的buffer全部移动到看不到的地方去（可能会用作删除后增补操作）
    private void MoveInvalidItemBufferToOutSide()
    {
        // Parks objects 99999 units along the axis the list does not scroll in, up for a
        // horizontal list and right otherwise, so they fall outside the panel.
        Vector3 farAway = (mScrollView.movement == UIScrollView.Movement.Horizontal) ? Vector3.up : Vector3.right;
        farAway *= 99999.0f;
        foreach (var buffer in mItemBuffer)
        {
            if (buffer.DataRef == null)
            {
                buffer.Trans.localPosition = farAway;
            }
        }
    }

    //-------------------------------------------------
    // Desc:立即更新
    public void ExecuteImmediate()
    {
        // Runs the dirty rebuild and binding now instead of waiting for the frame's Update; like
        // Update, it does nothing while a removal animates.
        Update();
    }

    //-------------------------------------------------
    // Desc:添加
    public void Add(System.Object data)
    {
        // The data gets its cell on the next dirty pass and is not bound before then.
        mDatas.Add(new DataInfo(Vector2.zero, data));
        IsDirty = true;
    }

    //-------------------------------------------------
    // Desc:移除
    public void Remove(System.Object data)
    {
        var datas = new List<System.Object>();
        datas.Add(data);
        RemoveList(datas);
    }

    //-------------------------------------------------
    // Desc:移除列队
    public void RemoveList<T>(List<T> datas)
    {
        // 拷贝成System.Object格式
        var newDatas = new List<System.Object>();
        for (int i = 0, c = datas.Count; i < c; i++)
            newDatas.Add(datas[i]);

        RemoveList(newDatas);
    }

    //-------------------------------------------------
    // Desc:清空数据包
    public void ClearData()
    {
        // Item objects are kept; the next dirty pass unbinds and parks them, and with no data
        // ResetCellRegion removes the bounds widget.
        mDatas.Clear();
        IsDirty = true;
    }

    //-------------------------------------------------
    // Desc:清空缓冲区
    public void ClearAll()
    {
        // Destroys every pooled object as well as the data, so later bindings create new objects
        // through OnCreateSubItem.
        foreach (var buffer in mItemBuffer)
            Destroy(buffer.Trans.gameObject);
        mItemBuffer.Clear();
        mDatas.Clear();

        IsDirty = true;
    }

    //-------------------------------------------------
    // Desc:查询得到合适的数据列队
    public List<T> Query<T>(ED_1Param_Return<bool, T> queryCallback)
    {
        //根据条件得到数据
        List<T> retList = new List<T>();
        for (int i = 0; i < mDatas.Count; i++)
        {
            // Every item must cast to T, else the cast throws; null items are skipped without
            // calling the callback.
            T data = (T)mDatas[i].ItemData;
            if (data != null && queryCallback(data))
            {
                retList.Add(data);
            }
        }
        return retList;
    }

    //-------------------------------------------------
    // Desc:获取某类列队数据(只有数据类型,没有筛选数据)
    public List<T> GetDataList<T>()
    {
        // The callback accepts everything, so this returns every non-null item cast to T.
        List<T> dataList = Query((T sender) => { return true; });
        return dataList;
    }

    //-------------------------------------------------
    // Desc:创建子项的虚拟虚拟函数
    private GameObject VirtualCreateTempGameObject()
    {
        Debug.LogWarning("需要在事件回调OnCreateSubItem中加入创建子项对象的实现!!!!");
        return new GameObject("SubItem-Invalid");
    }
}
