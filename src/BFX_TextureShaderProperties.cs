/// <summary>
/// Names eight texture slots, spelled like shader properties such as _MainTex.
/// </summary>
public enum BFX_TextureShaderProperties
{
    _MainTex,
    _DistortTex,
    _Mask,
    _Cutout,
    _CutoutTex,
    _Bump,
    _BumpTex,
    _EmissionTex
}
