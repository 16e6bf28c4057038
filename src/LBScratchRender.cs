/*
 * Holds one trail of up to twelve points in normalized screen space and draws it as a tapered
 * ribbon. Points arrive through AddNewPoint, one per drag step or follow frame, or through
 * AddScratch as a whole straight line; beyond twelve points the oldest is dropped. Each Render
 * call with at least three points builds a triangle list and draws it with GL in orthographic 0..1
 * space, once per material pass. It then may remove the oldest point, so a trail shrinks from its
 * tail until it can no longer render. SetProperties must be called before Render, since drawing
 * needs the material.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LBScratchRender
{
    public class WaitPoint
    {
        public Vector2 Point;
        public float WaitTime;
    }
    /// <summary>
    /// 点保存的最大数量，不能再此更改
    /// 如若需要的画改这里的数据的同时，需要更改mVertexes边长为MaxIndex*12
    /// </summary>
    protected const int MaxIndex = 12;
    /// <summary>
    /// One GL vertex with its position and color. Points are assigned from Vector2, so z is 0, and
    /// mZValue supplies the depth when drawing.
    /// </summary>
    public struct ScratchVer
    {
        public Vector3 Vertexes;
        public Color Color;
    }
    /// <summary>
    /// 记录画笔的宽度
    /// </summary>
    protected float mScratchWith = 1f;
    /// <summary>
    /// 点的上部分颜色
    /// </summary>
    protected Color mTopColor = Color.white;
    /// <summary>
    /// 点的中间部分颜色，默认为纯红
    /// </summary>
    protected Color mMidColor = Color.red;
    /// <summary>
    /// 点的下部分颜色
    /// </summary>
    protected Color mBottomColor = Color.white;
    /// <summary>
    /// 点的最近两个点之间的延长因子
    /// </summary>
    protected float mForwardLength = 10f;
    /// <summary>
    /// 当前点的实际个数
    /// </summary>
    protected int mLastIndex = 0;
    /// <summary>
    /// 渲染顶点集合
    /// </summary>
    protected ScratchVer[] mVertexes = new ScratchVer[MaxIndex * 12];
    /// <summary>
    /// 渲染材料
    /// </summary>
    protected Material mMaterial = null;
    /// <summary>
    /// z值
    /// </summary>
    protected float mZValue = 0;
    /// <summary>
    /// 最小宽度
    /// </summary>
    protected float mMinWith = 0.001f;
    /// <summary>
    /// Seconds between removals of the oldest point. mDieoutTimeRec accumulates frame time toward
    /// this value.
    /// </summary>
    protected float mDieoutTime = 0f;
    protected float mDieoutTimeRec = 0f;
    /// <summary>
    /// 存放所有的点的集合
    /// </summary>
    protected List<Vector2> mPaths = new List<Vector2>();
    /// <summary>
    /// Rotation by 90 degrees about Z, set in the constructor. Applied to a direction (x, y), it
    /// gives the left-hand normal (-y, x).
    /// </summary>
    protected Matrix4x4 mRotationMatrix = new Matrix4x4();
    /// <summary>
    /// Edge points for the current frame, cleared and refilled by GenerateVextexes.
    /// </summary>
    protected List<Vector2> mTempPoints = new List<Vector2>();
    /// <summary>
    /// 构造函数，初始化旋转矩阵
    /// </summary>
    public LBScratchRender()
    {
        this.Effect = null;
        this.IsUsed = false;
        // int.MinValue marks a render that belongs to no touch.
        this.Tag = int.MinValue;
        this.mRotationMatrix.SetTRS(Vector3.zero, Quaternion.Euler(0f, 0f, 90f), Vector3.one);
    }

    /// <summary>
    /// True while a touch owns this render. LBScratch sets it at drag start and clears it at drag
    /// end, and AddScratch also clears it.
    /// </summary>
    public bool IsUsed { get; set; }

    public int Tag { get; set; }

    public ParticleEmitter Effect { get; set; }

    /// <summary>
    /// 设置渲染参数
    /// </summary>
    /// <param name="mat">材料</param>
    /// <param name="with">宽度</param>
    /// <param name="forwardLength">放缩因子</param>
    /// <param name="bottomColor">底部颜色</param>
    /// <param name="topColor">顶部颜色</param>
    /// <param name="midColor">中间颜色</param>
    /// <param name="zvalue">Z值</param>
    /// <param name="dieoutTime">渐渐消失的时间</param>
    /// <param name="minWith">宽度的最小值</param>
    public void SetProperties(Material mat, float with, float forwardLength, Color bottomColor, Color topColor, Color midColor, float zvalue, float dieoutTime, float minWith)
    {
        this.mScratchWith = with;
        this.mTopColor = topColor;
        this.mBottomColor = bottomColor;
        this.mMidColor = midColor;
        this.mForwardLength = forwardLength;
        this.mMaterial = mat;
        this.mZValue = zvalue;
        this.mDieoutTime = dieoutTime;
        this.mMinWith = minWith;
    }
    /// <summary>
    /// 清除保存点的数组
    /// </summary>
    public void Clear()
    {
        // Only drops the points; properties, Tag and IsUsed stay as they are.
        this.mLastIndex = 0;
        this.mPaths.Clear();

        if (this.Effect != null)
        {
            this.Effect.emit = false;
        }
    }
    /// <summary>
    /// 保留最新的点
    /// </summary>
    /// <param name="point">点</param>
    public void AddNewPoint(Vector2 point)
    {
        // mLastIndex mirrors mPaths.Count, capped at MaxIndex. Once twelve points are held, each
        // new point removes the first, so the trail keeps the twelve latest.
        if (mLastIndex < MaxIndex)
        {
            mLastIndex++;
        }
        else
        {
            mPaths.RemoveAt(0);
            mLastIndex = MaxIndex;
        }

        mPaths.Add(point);
    }
    /// <summary>
    /// 把一段划痕分成最大点数，星点和终点
    /// 然后把点存到数组最前面，保证渲染时能看起来像一笔画的效果
    /// </summary>
    /// <param name="star">起点</param>
    /// <param name="end">终点</param>
    public void AddScratch(Vector2 star, Vector2 end)
    {
        // Releases and empties the render before laying a new line.
        this.IsUsed = false;
        this.Clear();

        Vector2 dir = (end - star);
        float magnitude = dir.magnitude;
        // Twelve points split the line into eleven gaps. From (0, 0) to (0.11, 0) the interval is
        // 0.01 and the points run 0, 0.01, … 0.11. When star equals end, the magnitude is 0 and
        // all points coincide.
        float interval = magnitude / (MaxIndex - 1);
        dir.Normalize();

        for (int i = 0; i < MaxIndex; i++)
        {
            this.AddNewPoint(star + dir * i * interval);
        }
    }
    /// <summary>
    /// 是否可以渲染
    /// </summary>
    public bool CanRender()
    {
        // Three points are the minimum that GenerateVextexes indexes: positions 0, 1 and 2 and the
        // last two.
        return this.mLastIndex > 2;
    }
    /// <summary>
    /// 通过这个渲染方法来渲染划痕的点坐标在OnPostRender()中进行调用
    /// </summary>
    public void Render()
    {
        if (this.CanRender())
        {
            // Vertices are built from the current points first; only then may the oldest point be
            // removed for the next frame.
            int count = this.GenerateVextexes();
            this.DrawVextexes(count);
            this.RemoveFirstPoint();
        }
    }
    /// <summary>
    /// 生成顶点
    /// </summary>
    /// <returns>点的个数</returns>
    protected int GenerateVextexes()
    {
        // Builds the ribbon as a triangle list mirrored about the centerline, upper half first and
        // then lower. Centre points use mMidColor and edge points use mTopColor or mBottomColor.
        // The tail point and the extended tip use the average of top and bottom. For n points the
        // count is 12 + 12(n − 3), so 12 points fill 120 of the 144 slots and 3 points give 12.
        int count = 0;
        Vector2 offset = new Vector2();
        Color colorDouble = new Color();

        // Tip extension: the last segment's direction scaled to mForwardLength and added beyond
        // the newest point.
        offset = mPaths[mLastIndex - 1] - mPaths[mLastIndex - 2];
        offset = offset.normalized * mForwardLength;
        colorDouble = mTopColor * 0.5f + mBottomColor * 0.5f;

        // Upper tail triangle: the oldest point, the second point and the top edge at the second
        // point.
        mVertexes[count].Vertexes = mPaths[0];
        mVertexes[count].Color = colorDouble;
        count++;

        mVertexes[count].Vertexes = mPaths[1];
        mVertexes[count].Color = mMidColor;
        count++;

        mVertexes[count].Vertexes = CalcVerticalPoint(1, 2, mScratchWith);
        mVertexes[count].Color = mTopColor;
        count++;


        mTempPoints.Clear();
        // Top edge points for indices 1 to n−2, each offset along the normal of the segment that
        // starts there.
        for (int i = 1; i < mLastIndex - 1; i++)
        {
            mTempPoints.Add(CalcVerticalPoint(i, i + 1, mScratchWith));
        }

        // Each segment between points i and i+1 becomes two triangles that join the centerline to
        // the top edge points.
        for (int i = 1; i < mLastIndex - 2; i++)
        {
            mVertexes[count].Vertexes = mPaths[i];
            mVertexes[count].Color = mMidColor;
            count++;

            mVertexes[count].Vertexes = mPaths[i + 1];
            mVertexes[count].Color = mMidColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i - 1];
            mVertexes[count].Color = mTopColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i - 1];
            mVertexes[count].Color = mTopColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i];
            mVertexes[count].Color = mTopColor;
            count++;

            mVertexes[count].Vertexes = mPaths[i + 1];
            mVertexes[count].Color = mMidColor;
            count++;
        }

        mVertexes[count].Vertexes = mPaths[mLastIndex - 2];
        mVertexes[count].Color = mMidColor;
        count++;

        // Two tip triangles, one per side, meet at the extended point beyond the newest sample.
        mVertexes[count].Vertexes = mPaths[mLastIndex - 1] + offset;
        mVertexes[count].Color = colorDouble;
        count++;

        mVertexes[count].Vertexes = CalcVerticalPoint(mLastIndex - 2, mLastIndex - 1, mScratchWith);
        mVertexes[count].Color = mTopColor;
        count++;

        mVertexes[count].Vertexes = mPaths[mLastIndex - 2];
        mVertexes[count].Color = mMidColor;
        count++;

        mVertexes[count].Vertexes = mPaths[mLastIndex - 1] + offset;
        mVertexes[count].Color = colorDouble;
        count++;

        mVertexes[count].Vertexes = CalcVerticalPoint(mLastIndex - 2, mLastIndex - 1, -mScratchWith);
        mVertexes[count].Color = mBottomColor;
        count++;

        // Mirrors each top edge point through its centre point as 2p − e, which gives the bottom
        // edge at the same width.
        for (int i = 1; i < mLastIndex - 1; i++)
        {
            mTempPoints[i - 1] = mPaths[i] + mPaths[i] - mTempPoints[i - 1];
        }

        for (int i = 1; i < mLastIndex - 2; i++)
        {
            mVertexes[count].Vertexes = mPaths[i];
            mVertexes[count].Color = mMidColor;
            count++;

            mVertexes[count].Vertexes = mPaths[i + 1];
            mVertexes[count].Color = mMidColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i - 1];
            mVertexes[count].Color = mBottomColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i - 1];
            mVertexes[count].Color = mBottomColor;
            count++;

            mVertexes[count].Vertexes = mTempPoints[i];
            mVertexes[count].Color = mBottomColor;
            count++;

            mVertexes[count].Vertexes = mPaths[i + 1];
            mVertexes[count].Color = mMidColor;
            count++;
        }

        // Lower tail triangle, matching the first three vertices on the other side.
        mVertexes[count].Vertexes = mPaths[0];
        mVertexes[count].Color = colorDouble;
        count++;

        mVertexes[count].Vertexes = mPaths[1];
        mVertexes[count].Color = mMidColor;
        count++;

        mVertexes[count].Vertexes = CalcVerticalPoint(1, 2, -mScratchWith);
        mVertexes[count].Color = mBottomColor;
        count++;
        return count;
    }
    /// <summary>
    /// 绘制顶点
    /// </summary>
    protected void DrawVextexes(int vertexesCount)
    {
        // Each shader pass draws the whole list. LoadOrtho maps x and y in 0..1 to the screen,
        // which is why points are stored as screen fractions.
        for (int pas = 0; pas < this.mMaterial.passCount; pas++)
        {
            this.mMaterial.SetPass(pas);

            GL.PushMatrix();
            GL.LoadOrtho();

            GL.Begin(GL.TRIANGLES);
            for (int i = 0; i < vertexesCount; i++)
            {
                GL.Color(this.mVertexes[i].Color);
                GL.Vertex3(this.mVertexes[i].Vertexes.x, this.mVertexes[i].Vertexes.y, this.mZValue);
            }
            GL.End();
            GL.PopMatrix();
        }
    }
    /// <summary>
    /// 根据第一个点和其后开始的一个点计算出两个向量并计算出垂直向量根据
    /// 这个垂直向量计算出法向量，并求出这个笔划的渲染顶点
    /// </summary>
    /// <param name="indexP1">当前向量的索引</param>
    /// <param name="indexP2">当前向量的下一个索引</param>
    /// <param name="length">画笔的宽度</param>
    /// <returns>划痕渲染的顶点</returns>
    protected Vector2 CalcVerticalPoint(int indexP1, int indexP2, float length)
    {
        Vector2 vec = mPaths[indexP2] - mPaths[indexP1];
        vec.Normalize();
        // The half-width grows with the index: width × indexP1 / 12, kept at least mMinWith away
        // from zero with its sign preserved. With width 0.015 and minWith 0.001, index 1 gives
        // 0.00125 and index 6 gives 0.0075. A width of 0.01 at index 1 gives 0.00083, which is
        // raised to 0.001. Index 1 lies near the oldest end, so the tail is thinnest.
        length = length >= 0 ? Mathf.Max(length * (indexP1 / 12.0F), this.mMinWith) : Mathf.Min(length * (indexP1 / 12.0F), -this.mMinWith);
        vec = this.mRotationMatrix.MultiplyVector(vec) * length;
        Vector2 loc = mPaths[indexP1] + vec;
        return loc;
    }
    /// <summary>
    /// 渐渐移除保存的最早一个点的坐标数据
    /// </summary>
    protected void RemoveFirstPoint()
    {
        // Frame time accumulates. Once it reaches mDieoutTime, the counter resets to zero and one
        // point is dropped. At 60 frames per second with 0.02 seconds, each frame lasts about
        // 0.0167 seconds, so a point goes every second frame.
        mDieoutTimeRec += Time.deltaTime;

        if (mDieoutTimeRec >= mDieoutTime)
        {
            this.mDieoutTimeRec = 0f;
            if (mLastIndex > 0)
            {
                mLastIndex--;
                mPaths.RemoveAt(0);
            }
        }


    }
}
