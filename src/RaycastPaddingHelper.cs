/*
 * An empty UI behaviour that makes its object carry an Image and a RectTransform.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image), typeof(RectTransform))]
public class RaycastPaddingHelper : UIBehaviour {}
