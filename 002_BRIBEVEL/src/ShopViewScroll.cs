/*
 * Declares no members, so it adds no behaviour of its own to its GameObject.
 */
using UnityEngine;

public class ShopViewScroll : MonoBehaviour
{
}
