/*
 * An asset that maps each obstacle ColorType to a color and a set of materials. On enable it tints
 * the materials and indexes the entries by type; lookups fall back to a default when a type has no
 * entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Obstacle Material")]
public class ObstacleConfig : ScriptableObject {
    [System.Serializable]
    public class Obstacle
    {
        public ColorType m_Type;
        public Color m_Color;
        public Material[] m_Material;
    }
    public enum ColorType
    {
        None,
        Red,
        Blue,
        Purple,
        Yellow
    };

    public Obstacle[] m_ObstacleMaterial;
    protected Dictionary<ColorType, Obstacle> Dic_Obstacle = new Dictionary<ColorType, Obstacle>();
    /// <summary>
    /// Set only through Init, so Instance reads null until an asset has called it.
    /// </summary>
    static private ObstacleConfig hf = null;
    static public ObstacleConfig Instance
    {
        get { return hf; }
        private set { hf = value; }
    }   
    public void Init()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        if (m_ObstacleMaterial == null)
        {
            return;
        }
        foreach(var obstacle in m_ObstacleMaterial)
        {
            foreach (var mat in obstacle.m_Material)
            {
                // SetColor changes the material asset itself, so every renderer sharing that
                // material takes the tint.
                mat.SetColor("_Color", obstacle.m_Color);
            }
            // A repeated type overwrites the earlier entry, so the last one in the array wins.
            Dic_Obstacle[obstacle.m_Type] = obstacle;
        }
    }
    public Material[] GetMaterial(ColorType type)
    {
        if(Dic_Obstacle.ContainsKey(type))
        {
            return Dic_Obstacle[type].m_Material;
        }
        else
        {
            // Callers get null for an unmapped type, for example None unless the array lists it.
            return null;
        }
    }
    public Color GetColor(ColorType type)
    {
        if (Dic_Obstacle.ContainsKey(type))
        {
            return Dic_Obstacle[type].m_Color;
        }
        else
        {
            return Color.white;
        }
    }
}
