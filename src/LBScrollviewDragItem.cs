/*
 * Forwards press and drag events on this object to the nearest LBScrollview among its ancestors,
 * which Start looks up once.
 */
using UnityEngine;

// 将该脚本挂载到滑动节点上，且一般为滑动中第一个Sprite节点
// 也可以挂载其它指定的滑动节点上

public class LBScrollviewDragItem : MonoBehaviour 
{
	// 获取ScrollView的引用
	public LBScrollview ScrollView = null;
	
	private void Start()
	{
		ScrollView = FindScrollView(gameObject);
	}
	
	private void OnPress(bool pressed)
	{
		if(ScrollView)
		{
			ScrollView.Press(pressed);
		}
	}

	private void OnDrag(Vector2 delta)
	{
		if(ScrollView)
		{
			ScrollView.Drag();
		}
	}
	
	private LBScrollview FindScrollView(GameObject go)
	{
		// The search starts at the parent, ignoring this object, and stops at the first match;
		// null means events are dropped.
		LBScrollview ret = null;
		// 遍历该节点的父节点中是否有LBScrollview，用来获取
		for(Transform tfm = go.transform.parent; 
			tfm != null && ret == null; 
			ret = tfm.gameObject.GetComponent<LBScrollview>(), tfm = tfm.parent)
		{}

		return ret;
	}
}
