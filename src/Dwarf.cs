using System.Collections.Generic;
using EduUtils.Events;
using UnityEngine;

/// <summary>
/// A dwarf of DwarfGame: the colours of its three garments, its eyes (open once it is found) and
/// the effect played when it is found.
/// </summary>
public class Dwarf : MonoBehaviour
{
    public enum ElementType
    {
        SHIRT, PANTS, SHOES
    }

    public GameObject eyes;
    public ParticleSystemEvent goodEffect;
    /// <summary>
    /// The garments' renderers, indexed by ElementType.
    /// </summary>
    public SpriteRenderer[] elements = new SpriteRenderer[3];
    public Dictionary<ElementType, DwarfGame.DwarfColor> elementColors = new Dictionary<ElementType, DwarfGame.DwarfColor>();

    public void setColor(ElementType type, DwarfGame.DwarfColor color)
    {
        elementColors[type] = color;
        elements[(int)type].color = new Color(color.red, color.green, color.blue, 1);
    }
}
