using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine;
using Object = UnityEngine.Object;

public class UEMapInfo
{
    public UEMapInfo()
    {
    }

    public void init(Vector3 coordinaterLD, Vector3 coordinaterRU, Vector3 coordinaterLU, float mapWidth, float mapHeight)
    {  // world coordinaters
        this.mCoordinaterLD = coordinaterLD;
        this.mCoordinaterRU = coordinaterRU;
        this.mCoordinaterLU = coordinaterLU;
        this.mMapWidth = mapWidth;
        this.mMapHeight = mapHeight;
        mScaleX = mapWidth/((mCoordinaterRU - mCoordinaterLU).magnitude);
        mScaleY = mapHeight/((mCoordinaterLU - mCoordinaterLD).magnitude);
        mMapZero = GetMapLocalPosByWorldPos(new Vector3(0, 0, 0));
    }

    public Vector3 GetMapLocalPosByWorldPos(Vector3 worldPos)
    {
        float dot = 0;
        Vector3 localPos;
        localPos = new Vector3();
        localPos.z = 0;

        //Y
        Vector3 vecLocalPos = worldPos - mCoordinaterLD;
        Vector3 vecAxis = mCoordinaterLU - mCoordinaterLD;
        Vector3 vecProject = Vector3.Project(vecLocalPos, vecAxis);

        dot = vecAxis.x*vecProject.x + vecAxis.z*vecProject.z;
        if (dot > 0)
        {
            localPos.y = (vecProject.magnitude)*mScaleY - this.mMapHeight/2;
        }
        else
        {
            localPos.y = (-vecProject.magnitude)*mScaleY - this.mMapHeight/2;
        }

        //X
        vecLocalPos = worldPos - mCoordinaterLU;
        vecAxis = mCoordinaterRU - mCoordinaterLU;
        vecProject = Vector3.Project(vecLocalPos, vecAxis);

        dot = vecAxis.x*vecProject.x + vecAxis.z*vecProject.z;
        if (dot > 0)
        {
            localPos.x = (vecProject.magnitude)*mScaleX - this.mMapWidth/2;
        }
        else
        {
            localPos.x = (-vecProject.magnitude)*mScaleX - this.mMapWidth/2;
        }

        return localPos;
    }

    public Vector3 GetPlayerMapPos(Vector3 worldPos)
    {
        Vector3 pos = this.GetMapLocalPosByWorldPos(worldPos);
        if (pos.x < (-mMapWidth)/2)
        {
            pos.x = (-mMapWidth)/2;
        }
        if (pos.x > mMapWidth/2)
        {
            pos.x = mMapWidth/2;
        }
        if (pos.y < (-mMapHeight)/2)
        {
            pos.y = (-mMapHeight)/2;
        }
        if (pos.y > mMapHeight/2)
        {
            pos.y = mMapHeight/2;
        }
        return pos;
    }

    public Vector3 GetWorldPosByMapLocal(Vector3 localPos)
    {
        Vector3 worldPos;
        worldPos = new Vector3();
        Vector3 dirRight = (mCoordinaterRU - mCoordinaterLU).normalized;
        Vector3 dirUp = (mCoordinaterLD - mCoordinaterLU).normalized;
        float worldX = (localPos.x + mMapWidth/2)/mScaleX;
        float worldY = (mMapHeight/2 - localPos.y)/mScaleY;
        worldPos = dirRight*worldX + dirUp*worldY + mCoordinaterLU;
        return worldPos;
    }

    //处理鼠标和手指
    public static Vector3 GetScreenClickPos()
    {
        Vector3 pos = new Vector3(0, 0, 0);
#if UNITY_EDITOR
        for (int i = 0; i < 3; i++)
        {
            if (Input.GetMouseButton(i) && i == 0 || Input.GetMouseButtonDown(i) || Input.GetMouseButtonUp(i))
            {
                pos.x = Input.mousePosition.x;
                pos.y = Input.mousePosition.y;
            }
        }
#endif

        // 触控屏手指事件
        int fingerCount = Input.touchCount;
        for (int i = 0; i < fingerCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                pos.x = touch.position.x;
                pos.y = touch.position.y;
            }
        }

        return pos;
    }

    public static Vector3 GetClickLocalPos(Transform trans)
    {
        Vector3 projectorPos = GetScreenClickPos();
        Camera cam = DlgRoot.Instance.Camera2D;
        Vector3 worldPos = cam.ScreenToWorldPoint(projectorPos);
        return trans.InverseTransformPoint(worldPos);
    }

    private Vector3 mCoordinaterLD;
    private Vector3 mCoordinaterRU;
    private Vector3 mCoordinaterLU;
    private float mMapWidth;
    private float mMapHeight;
    private float mScaleX;
    private float mScaleY;
    private Vector3 mMapZero;
    private int pointSpace = 10;

    public Dictionary<int, List<Vector3>> GetPointVectors(int index, Vector3 worldpos, List<Vector3> worldPaths)
    {
        Dictionary<int, List<Vector3>> ret = new Dictionary<int, List<Vector3>>();
        List<Vector3> pos = new List<Vector3>();

        for (int i = 0; i < worldPaths.Count; i++)
        {
            pos.Add(GetMapLocalPosByWorldPos(worldPaths[i]));
        }

        if (pos.Count <= index || index < 0)
        {
            return null;
        }

        Vector3 normalized;
        normalized = new Vector3();
        Vector3 currPos = GetPlayerMapPos(worldpos);

        for (int i = index; i < pos.Count; i++)
        {
            List<Vector3> poss = new List<Vector3>();

            normalized = pos[i] - currPos;
            normalized.Normalize();

            while (!CheckArrive(normalized, currPos, pos[i]))
            {
                poss.Add(new Vector3(currPos.x, currPos.y, currPos.z));
                currPos += normalized * pointSpace;
            }

            ret.Add(i, poss);

            currPos = pos[i];
        }

        return ret;
    }

    public float GetFaceAngle(Vector3 worldVector)
    {
        float angle;
        Vector3 localPos = GetMapLocalPosByWorldPos(worldVector);
        Vector3 direction = localPos - this.mMapZero;

        angle = Vector3.Angle(direction, new Vector3(0, 1, 0));
        if (direction.x > 0)
        {
            angle = 360.0f - angle;
        }

        return angle;
    }

    private bool CheckArrive(Vector3 normalize, Vector3 pos, Vector3 paths)
    {
        if (normalize == Vector3.zero)
        {
            return true;
        }

        Vector3 dif = paths - pos;
        if (dif.x * normalize.x < 0 || dif.y * normalize.y < 0 || dif.y * normalize.y < 0)
        {
            return true;
        }

        return false;
    }
}
