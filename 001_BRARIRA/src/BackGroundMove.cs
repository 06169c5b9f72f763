/*
 * Scrolls the renderer's main texture sideways by raising its X offset 0.02 each second.
 */
using UnityEngine;

public class BackGroundMove : MonoBehaviour
{
    private float _offectX = 0f;

    void FixedUpdate()
    {
        this.renderer.material.mainTextureOffset = new Vector2(_offectX, 0);
        _offectX -= -0.02f * Time.deltaTime;
    }
}
