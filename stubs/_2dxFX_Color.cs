// Stand-in for the 2DxFX shader asset's _2dxFX_Color component: it only keeps the tint colour.
// Nothing is drawn.
using UnityEngine;

public class _2dxFX_Color : MonoBehaviour
{
    public Color _Color = Color.white;
}
