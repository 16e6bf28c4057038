/*
 * Lays out child nodes in a row along local x, CellGap apart, and scrolls by moving its own
 * transform left and right. Drags move it through Move, with damping past either end, and Sprint
 * snaps to the nearest node with a tween. Update turns the current offset into a node index,
 * raising onExit for the old index before onEnter for the new one.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ScrollRoot : MonoBehaviour
{
	private void Awake()
	{
		this.mTrans = base.transform;
	}

	private void Update()
	{
		this.ExcuteNodeEnterExitTest();
	}

	private void ExcuteNodeEnterExitTest()
	{
		// Rounds to the nearest node: with CellGap 2 and x at -3.2, 0.5 + 1.6 = 2.1 truncates to
		// 2. A positive x gives a negative value, which is clamped to 0.
		int index = (int)(0.5f - this.mTrans.localPosition.x / this.CellGap);
		index = Mathf.Clamp(index, 0, this.mNodeCount - 1);
		if (this.mLastEnterIndex != index)
		{
			// The first entry has no previous node, so no onExit fires.
			if (this.mLastEnterIndex != -1 && this.onExit != null)
			{
				this.onExit(this.mLastEnterIndex);
			}
			this.mLastEnterIndex = index;
			if (this.onEnter != null)
			{
				this.onEnter(this.mLastEnterIndex);
			}
		}
	}

	public GameObject AddNode(string prefabPath)
	{
		// Set before the count increments, so after n nodes it is (n-1) times CellGap, the offset
		// of the last node.
		this.mTotalLength = this.mNodeCount * this.CellGap;
		return WJUtils.InstantiatePrefab(prefabPath, new Vector3(this.CellGap * this.mNodeCount++, 0f, 0f), Quaternion.Euler(0f, -90f, 0f), base.gameObject);
	}

	public void AddNode(GameObject obj)
	{
		this.mTotalLength = this.mNodeCount * this.CellGap;
		obj.transform.SetParent(base.transform);
		obj.transform.localScale = new Vector3(this.defaultScale, this.defaultScale, this.defaultScale);
		obj.transform.SetLocalPositionAndRotation(new Vector3(this.CellGap * this.mNodeCount++, 0f, 0f), Quaternion.Euler(0f, -90f, 0f));
	}

	public void DragBegin()
	{
		this.mTrans.DOKill(false);
	}

	public void Move(float x)
	{
		float posX = this.mTrans.localPosition.x;
		// Dividing by screen height makes the same fraction of the screen scroll the same distance
		// on any screen size.
		x *= this.ScrollFactor / Screen.height;
		if (posX <= -this.mTotalLength)
		{
			// Past either end the step is scaled by 0.5 over one plus the overshoot: one unit
			// beyond the last node quarters it.
			x *= 0.5f / (-this.mTotalLength - posX + 1f);
		}
		else if (posX > 0f)
		{
			x *= 0.5f / (posX + 1f);
		}
		this.mTrans.DOKill(false);
		this.mTrans.localPosition += new Vector3(x, 0f, 0f);
	}

	public void MoveToIndex(int index, bool immediate)
	{
		this.mTrans.DOKill(false);
		// Nodes sit at +index*CellGap, so the root moves to the negative of that to centre the
		// node.
		Vector3 target = new Vector3(-Mathf.Clamp(index, 0, this.mNodeCount - 1) * this.CellGap, 0f, 0f);
		if (immediate)
		{
			this.mTrans.localPosition = target;
		}
		else
		{
			this.mTrans.DOLocalMove(target, 0.6f, false).SetEase(Ease.OutSine);
		}
	}

	public void Sprint(float x)
	{
		// Inertia multiplies the release offset before predicting where the row would stop.
		x *= this.InertiaForce * this.ScrollFactor / Screen.height;
		int index = (int)(0.5f - (this.mTrans.localPosition.x + x) / this.CellGap);
		index = Mathf.Clamp(index, 0, this.mNodeCount - 1);
		this.mTrans.DOKill(false);
		// Duration is 0.2 s per unit of travel, clamped to 0.15..0.6 s. Moving from x -1 to node 2
		// with CellGap 2 covers 3 units, giving 0.6 s.
		this.mTrans.DOLocalMoveX(-index * this.CellGap, Mathf.Clamp(Mathf.Abs(-Mathf.Clamp(this.mTrans.localPosition.x, -this.mTotalLength, 0f) - Mathf.Abs(-index * this.CellGap)) * 0.2f, 0.15f, 0.6f), false).SetEase(Ease.OutSine);
	}

	public event Action<int> onEnter = null;

	public event Action<int> onExit = null;

	public float CellGap = 2f;

	public float ScrollFactor = 9f;

	public float InertiaForce = 10f;

	public float SelectedScale = 2f;

	public float defaultScale = 0.7f;

	private int mNodeCount = 0;

	private float mTotalLength = 0f;

	private int mLastEnterIndex = -1;

	private Transform mTrans = null;
}
