/*
 * Eases a child grid toward a target centre point (mPullPoint) every frame, so the grid slides
 * smoothly rather than jumping. Drag items call Press(true), then Drag, then Press(false). Those
 * calls move the target by the pointer's motion in local space, add inertia on release, then pull
 * the target back inside the container. Refresh finds or creates the grid child and measures its
 * bounds from the drag items inside it. One touch id owns the drag at a time, and int.MinValue
 * means no touch.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LBScrollview : MonoBehaviour 
{
	// ContainerSize：Scrollview的大小
	public Vector2 ContainerSize = Vector2.one;
	// Spring数值越大，pull到pullpoint的速度越快，运动时间越短
	public float Spring = 10f;
	/// <summary>
	/// Spring factor used while no drag is in progress; Spring applies while a touch holds the
	/// view.
	/// </summary>
	public float AutoSpring = 3f;
	// Inertia表示鼠标释放时的惯性值
	public float Inertia = 1f;
	// DragScale是在释放时乘以Inertia，表示鼠标拖动时，沿XY轴的放大倍数
	public Vector2 DragScale = Vector2.one;
	
	// 要拖动的子节点
	protected GameObject mSubGrid = null;
	// 子节点的size，在Awake()中计算，运行时默认不变
	// 使用时用XY中心减去size的1/2就能算出子节点边界的坐标
	protected Vector2 mSubGridSize = Vector2.zero;
	// 子节点所有组件中的中心点位置坐标
	protected Vector2 mSubGridOffset = Vector2.zero;
	// 子节点最终要到达的位置，注意，它代表中心点的位置坐标
	protected Vector2 mPullPoint = Vector2.zero;
	
	// 触控的对象
	protected int mTouchId = int.MinValue;
	// 触控点拖动的最后位置
	protected Vector2 mLastPos = Vector2.zero;
	// 触控点拖动的最后方向（含长度）
	protected Vector2 mLastMoveDir = Vector2.zero;
	
	// 是否是自动模式
	protected bool mIsAutoScroll = true;
	
	// ScrollView的滚动事件，通知子节点，在它节点中使用
	public event EventScrolling OnScrolling = null;
	/// <summary>
	/// Receives the per-frame step just applied to the grid, not its total offset.
	/// </summary>
	public delegate void EventScrolling(LBScrollview sender, Vector2 delta);
	
	private void Awake()
	{
		Refresh();
	}
	
	private void Update()
	{
		// With ExecuteInEditMode, the grid is re-measured every editor frame so layout edits show
		// at once; in play mode this happens only in Awake or by calling Refresh.
		if(!Application.isPlaying)
		{
			Refresh();
		}
		
		if(mSubGrid)
		{
			// 计算当前的中心位置
			Vector2 center = mSubGrid.transform.localPosition;
			// The grid's pivot and the centre of its items differ by mSubGridOffset, so both sides
			// compare centre points.
			center += mSubGridOffset;
			
			// 子节点的移动坐标
			Vector3 delta = (mPullPoint - center) * 
				Mathf.Clamp(Time.deltaTime * (mIsAutoScroll ? AutoSpring : Spring), 0f, 1f);
	        mSubGrid.transform.localPosition += delta;
	       	
	        if(OnScrolling != null)
	        {
	        	OnScrolling(this, delta);
	        }
		}
	}
	
	// 循环子节点，计算size，和组件的偏移量
	// 注意点：为了方便，我计算的是全部子节点组件的偏移与size
	protected void ResetSubGridSize()
	{
		LBScrollviewDragItem[] drags = mSubGrid.GetComponentsInChildren<LBScrollviewDragItem>();
		
		// 先找3造特殊值
		Vector2 max = Vector2.one * float.MinValue;
		// Starting values that any real position replaces. With no drag items, the offset comes
		// out as 0 and the size as negative infinity.
		Vector2 min = Vector2.one * float.MaxValue;
		
		// 循环，v2由子节点的中心点坐标拼凑为Vector2
		// min和max的两个Vector2是通过比较各自的XY值和现有子节点的坐标来取得最小及最大值
		Vector2 v2;
		for(int i = 0; i < drags.Length; ++i)
		{
			v2 = drags[i].transform.localPosition;
			min = Vector2.Min(min, v2);
			max = Vector2.Max(max, v2);
		}
		
		// 计算偏移的中心点
		mSubGridOffset = (min + max) / 2f;
		// 总的size就是max与min的差
		mSubGridSize = max - min;
		// Resets the target to the current centre, so the grid does not move after a refresh.
		mPullPoint = mSubGridOffset;
	}
	
	// 用来获取滚动框的子节点，节点命名为"lsv__Grid"
	// 如果没有这个节点的话，FixedGrid会自动为你创建一个。
	protected void FixedGrid()
	{
		// Reuses an existing child with this exact name, so repeated Refresh calls in the editor
		// create only one grid.
		mSubGrid = WJUtils.FindGameObjectByName(gameObject, "lsv__Grid");
		if(mSubGrid == null)
		{
			mSubGrid = new GameObject("lsv__Grid");
			WJUtils.AddChild(gameObject, mSubGrid, true);
			mSubGrid.transform.localPosition = Vector3.zero;
			mSubGrid.transform.localRotation = Quaternion.identity;
			mSubGrid.transform.localScale = Vector3.one;
		}
	}
	
	// 译：限制拉点在可显示容器区域
	// 个人理解，目的在于防止子节点中的某一个直接拖到视觉以外去。
	protected void RestrictPullPointInContainerRect()
	{
		// Logic Detail：
		// 若 子节点的集合体的左边界 < 容器左边界，而且 子节点的集合体的右边界 < 容器右边界
		// 计算容器边界距离子节点的集合体的左上右下边界，取得最小值
		// 子节点的集合体的左上右下边界加上刚才计算出来最小值，代表子节点的集合体的左上右下边界到了最边界了
		float hsizeX = mSubGridSize.x / 2f;
		float tempLeft = mPullPoint.x - hsizeX;
		float tempRight = mPullPoint.x + hsizeX;
		float leftX = -ContainerSize.x / 2f;
		float rightX = -leftX;
		
		if(mPullPoint.x < 0)
		{
			// Shifts by the smaller gap. With a container 10 wide, a grid 20 wide and target x -8,
			// the edges are at -18 and 2, so x moves by 3 to -5. With a grid 4 wide, the shift is
			// 5, which leaves the left edge at -5.
			if(tempLeft < leftX && tempRight < rightX)
			{
				float min = Mathf.Min(leftX - tempLeft, rightX - tempRight);
				mPullPoint.x += min;
			}
		}
		else
		{
			if(tempLeft > leftX && tempRight > rightX)
			{
				float min = Mathf.Min(tempLeft - leftX, tempRight - rightX);
				mPullPoint.x -= min;
			}
		}
		
		float hsizeY = mSubGridSize.y / 2f;
		float tempTop = mPullPoint.y + hsizeY;
		float tempBottom = mPullPoint.y - hsizeY;
		float topY = ContainerSize.y / 2f;
		float bottomY = -topY;
		
		// The same rule on the vertical axis, with top as the larger y.
		if(mPullPoint.y < 0)
		{
			if(tempTop < topY && tempBottom < bottomY)
			{
				float min = Mathf.Min(topY - tempTop, bottomY - tempBottom);
				mPullPoint.y += min;
			}
		}
		else
		{
			if(tempTop > topY && tempBottom > bottomY)
			{
				float min = Mathf.Min(tempTop - topY, tempBottom - bottomY);
				mPullPoint.y -= min;
			}
		}
	}
	
	// LocalPos to WorldPos
	protected Vector3 L2W(Vector3 p)
	{
		
		Matrix4x4 mat = gameObject.transform.localToWorldMatrix;
		Vector3 posW = mat.MultiplyPoint(p);
		
		return posW;
	}
	
	// 屏幕坐标转局部坐标
	protected Vector2 CalcHitLocalPosition(Vector2 screenPos)
	{
		Vector3 screenPos3 = screenPos;
		screenPos3.z = Camera.main.nearClipPlane;
		Ray ray;
		// Intersects the camera ray with the plane through this object facing its forward axis, so
		// the hit works under rotation. The result is in local space with z dropped.
		Plane pl = new Plane(gameObject.transform.forward,
		            gameObject.transform.position);
		ray = Camera.main.ScreenPointToRay(screenPos3);
		float hitDist;
		pl.Raycast(ray, out hitDist);
		Matrix4x4 matrixW2L = transform.worldToLocalMatrix;
		Vector2 hitLocalPosition = matrixW2L.MultiplyPoint(ray.GetPoint(hitDist));
		return hitLocalPosition;
	}
	
	public void Refresh()
	{
		FixedGrid();
		ResetSubGridSize();
	}
	
	// 在拖动子节点ScrollViewDrag中，按下时要调用该方法
	public void Press(bool pressed)
	{
		if(pressed)
		{
			if(mTouchId == int.MinValue)
			{
				mTouchId = UICamera.currentTouchID;
				// 获取局部坐标
				mLastPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
				// mPullPoint从脚本处获取当前的位置
				mPullPoint = mSubGrid.transform.localPosition;
				// Starts the target from where the grid actually is, not from a target it has not
				// yet reached.
				mPullPoint += mSubGridOffset;
				// 结束自动模式
				mIsAutoScroll = false;
				// 上次方向设定为零
				mLastMoveDir = Vector2.zero;
			}
		}
		else 
		{
			// 释放时，当前的touch是最后操作的touch时，才允许刷新
			if(mTouchId == UICamera.currentTouchID)
			{
				// 计算惯性
				mPullPoint += mLastMoveDir * Inertia;
				// 根据容器大小修正对齐,if need !!!
	            RestrictPullPointInContainerRect();
	            // 恢复自动模式
	            mIsAutoScroll = true;
				// 操作Touch的ID
				mTouchId = int.MinValue;
			}
		}
	}
	
	// 在拖动子节点ScrollViewDrag中，拖动时要调用该方法
	public void Drag()
	{
		// 当前的touch是最后操作的touch时，才允许刷新
		if(mTouchId == UICamera.currentTouchID)
		{
			// 获取拖动后的局部坐标
			Vector2 hitLocalPos = CalcHitLocalPosition(UICamera.currentTouch.pos);
			// 用后坐标进行一次减法，算出拖动距离
			mLastMoveDir = hitLocalPos - mLastPos;
			// DragScale是XY的两个乘值
			mLastMoveDir.x *= DragScale.x;
			// Accumulates each step into the target; Update then eases the grid after it.
			mLastMoveDir.y *= DragScale.y;
			mPullPoint += mLastMoveDir;
			// 数据刷新
			mLastPos = hitLocalPos;
		}
	}
	
	// 释放第一响应者
	public void RemoveEventFocus()
	{
		UICamera.MouseOrTouch touch = UICamera.currentTouch;
		if(touch == null && mTouchId != int.MinValue)
		{
			// 通过Touch ID抓取Touch事件
			touch = UICamera.GetTouch(mTouchId, false);
		}

		if(touch != null)
		{
			// Remove the final record of the event for this input device
			touch.dragStarted = false;
			touch.pressed = null;
			touch.dragged = null;
			touch.current = null;
		}
		// Drag and release calls from the old touch no longer match, so they are ignored.
		mTouchId = int.MinValue;

		// 再一次
		RestrictPullPointInContainerRect();
	}
	
	// 移动到顶部
	public void MoveToTop()
	{
		// pullpoint是中心点，加上自身的宽度一半，保证子节点集合的左边界和容器左边界重合
		float x = -ContainerSize.x / 2f;
		// Aligns the grid's left edge with the container's left edge: container 10 and grid 30
		// give x = -5 + 15 = 10. Only x changes.
		x += mSubGridSize.x / 2f;
		mPullPoint.x = x;
	}
	
	// 移动到底部
	public void MoveToBottom()
	{
		float x = ContainerSize.x / 2f;
		x -= mSubGridSize.x / 2f;
		mPullPoint.x = x;
	}
}
