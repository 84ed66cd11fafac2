// Stand-in for EasyTouch's Gesture: what an EasyTouch event tells about a touch.
using UnityEngine;

public class Gesture
{
	public int fingerIndex;
	public int touchCount;
	public Vector2 startPosition;
	public Vector2 position;
	public Vector2 deltaPositionPerFrame;
	public float deltaTime;
	public float swipeLength;
	public Vector2 swipeVectorPerFrame;
	public float deltaPinch;
	public GameObject pickObject;
	public bool isHoverOnNGUI;
}
