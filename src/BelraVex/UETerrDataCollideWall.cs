/*
 * Describes one scene collision volume: a cylinder, an axis-aligned box, or a wall drawn as a
 * polyline of foot points raised by a height. Every setter that changes geometry calls BuildBound,
 * so the cached axis-aligned box returned by GetAABB stays in step with position, sizes and
 * points. Load and Save handle the base class data first, then the same fields in the same order.
 * UpdatePointLst replaces the point list only when it differs. CreateMeshList turns each pair of
 * neighbouring points into a thin box mesh through BuildBoxMesh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	/// <summary>
	/// 场景碰撞Wall 
	/// </summary>
	public class UETerrDataCollideWall : UETerrData
	{
		#region 属性
		/// <summary>
		/// 碰撞类型
		/// </summary>
		public COLLIDE_SHAPE CollideShape
		{
			get;
			set;
		}
		private Vector3 _position;
		/// <summary>
		/// 资源位置
		/// </summary>
		public Vector3 Position
		{
			get { return _position; }
			// Each geometry setter rebuilds the box at once, so the bounds are current after any
			// single change, and setting several values costs one rebuild each.
			set
			{ 
				_position = value;
				BuildBound();
			}
		}
		private float _radius;

		/// <summary>
		/// 碰撞半径
		/// </summary>
		public float Radius
		{
			get { return _radius; }
			set
			{
				_radius = value;
				BuildBound();
			}
		}

		private float _length;
		/// <summary>
		/// 长度
		/// </summary>
		public float Length
		{
			get { return _length; }
			set
			{ 
				_length = value; 
				BuildBound();
			}
		}
		private float _width;
		/// <summary>
		/// 宽度
		/// </summary>
		public float Width
		{
			get { return _width; }
			set
			{
				_width = value;
				BuildBound();
			}
		}
		private float _height;
		/// <summary>
		/// 高度
		/// </summary>
		public float Height
		{
			get { return _height; }
			set
			{
				_height = value;
				BuildBound();
			}
		}
		/// <summary>
		/// 忽略镜头碰撞
		/// </summary>
		private bool _skipCameraCollide;
		/// <summary>
		/// Neither skip flag affects the bounds, and neither is written by Save or read by Load.
		/// </summary>
		public bool SkipCameraCollide
		{
			get { return _skipCameraCollide; }
			set { _skipCameraCollide = value; }
		}
		/// <summary>
		/// 忽略射线检测
		/// </summary>
		private bool _skipRayTrace;
		public bool SkipRayTrace
		{
			get { return _skipRayTrace; }
			set { _skipRayTrace = value; }
		}
		private List<Vector3> _lstPoints;
		/// <summary>
		/// 碰撞多边形
		/// </summary>
		public List<Vector3> LstPoints
		{
			get { return _lstPoints; }
			set 
			{ 
				_lstPoints = value;
				BuildBound();
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// 构建函数
		/// </summary>
		public UETerrDataCollideWall()
			: base(TERRAINDATA_TYPE.COLLIDE_WALL)
		{
			// The shape is set before the sizes because each size setter rebuilds the box by
			// shape. With the wall shape and no points yet, each of these rebuilds leaves a zero
			// box. The list is then assigned to the field directly, so no rebuild runs for it.
			CollideShape = COLLIDE_SHAPE.COLLIDE_WALL;
			Radius = 2.0f;
			Height = 20.0f;
			Width = 0.5f;
			Length = 1.0f;
			SkipCameraCollide = false;
			SkipRayTrace = false;
			_lstPoints = new List<Vector3>();
		}
		/// <summary>
		/// 设置大小
		/// </summary>
		public void SetScaleValue(Vector3 scale)
		{
			// The scale axes map x to length, y to height and z to width. Writing the fields
			// directly skips three setter rebuilds in favour of the single one that follows.
			_length = scale.x;
			_width = scale.z;
			_height = scale.y;
			BuildBound();
		}
		/// <summary>
		/// 获取包围盒
		/// </summary>
		public Bounds GetAABB()
		{
			return _AABB;
		}

		Bounds _AABB;
		/// <summary>
		/// 构建墙壁包围盒
		/// </summary>
		public void BuildBound()
		{
			// The box is zeroed first, so a shape matching no branch, or a wall with no points,
			// ends as a zero-size box at the origin.
			_AABB.center = Vector3.zero;
			_AABB.extents = Vector3.zero;
			if (CollideShape == COLLIDE_SHAPE.COLLIDE_CLINDER)
			{
				// Position is the vertical centre. For example, Position (10,5,0) with Radius 2
				// and Height 20 gives min (8,-5,-2) and max (12,15,2).
				Vector3 min = new Vector3(Position.x - Radius, Position.y - Height / 2, Position.z - Radius);
			    Vector3 max = new Vector3(Position.x + Radius, Position.y + Height / 2, Position.z + Radius);
				_AABB.center = Position;
				_AABB.SetMinMax(min, max);
			}
			else if (CollideShape == COLLIDE_SHAPE.COLLIDE_BOX)
			{
				// Length spans x and Width spans z, each centred on Position. For example,
				// Position (0,0,0) with Length 1, Width 0.5 and Height 20 gives min
				// (-0.5,-10,-0.25) and max (0.5,10,0.25).
				Vector3 min = new Vector3(Position.x - 0.5f * Length, Position.y - Height / 2, Position.z - 0.5f * Width);
				Vector3 max = new Vector3(Position.x + 0.5f * Length, Position.y + Height / 2, Position.z + 0.5f * Width);
				_AABB.center = Position;
				_AABB.SetMinMax(min, max);
			}
			else if(CollideShape == COLLIDE_SHAPE.COLLIDE_WALL)
			{
				if(LstPoints != null && LstPoints.Count > 0)
				{
					//将包围和包围盒居中
					_AABB.center = new Vector3(LstPoints[0].x, LstPoints[0].y + 0.5f *Height, LstPoints[0].z);
					// Each point is a foot of the wall; both it and the point Height above it are
					// enclosed. Points (0,0,0) and (4,1,0) with Height 20 give min (0,0,0) and max
					// (4,21,0). The starting centre lies between the first pair, so it does not
					// widen the result.
					for(int i = 0;i<LstPoints.Count;i++)
					{
						Vector3 bottom = new Vector3(LstPoints[i].x, LstPoints[i].y, LstPoints[i].z);
						Vector3 top = new Vector3(LstPoints[i].x, LstPoints[i].y + Height, LstPoints[i].z);
						_AABB.Encapsulate(bottom);
						_AABB.Encapsulate(top);
					}
				}
			}
		}
		#region 文件操作
		/// <summary>
		/// 从文件中读取数据
		/// </summary>
		/// <param name="fs">文件流</param>
		/// <param name="version">文件版本号</param>
		/// <returns>成功与失败</returns>
		public override bool Load(UEBinaryFile fs, uint version)
		{
			if (null == fs || null == fs.Reader)
			{
				return false;
			}
			// Versions above 2 are refused before anything is read from the stream.
			if (version > 2)
			{
				return false;
			}
			if (!base.Load(fs, version))
			{
				return false;
			}
			// Fields come back in the order Save writes them. Each setter rebuilds the box, and
			// the last rebuild, when the list is assigned, sees every value. A count of zero or
			// less yields an empty list.
			CollideShape = (COLLIDE_SHAPE)fs.Reader.ReadInt32();
			Position = EditSLBinary.LoadVector3(fs);
			Radius = fs.Reader.ReadSingle();
			Length = fs.Reader.ReadSingle();
			Width = fs.Reader.ReadSingle();
			Height = fs.Reader.ReadSingle();
			int count = fs.Reader.ReadInt32();
			List<Vector3> lstPoint = new List<Vector3>();
			for (int i = 0; i < count; i++)
			{
				Vector3 point = new Vector3();
				point.x = fs.Reader.ReadSingle();
				point.y = fs.Reader.ReadSingle();
				point.z = fs.Reader.ReadSingle();
				lstPoint.Add(point);
			}
			LstPoints = lstPoint;
			return true;
		}
		/// <summary>
		/// 输出数据到文件
		/// </summary>
		/// <param name="fs">文件流</param>
		/// <returns>成功与失败</returns>
		public override bool Save(UEBinaryFile fs)
		{
			if (null == fs || null == fs.Writer)
			{
				return false;
			}
			if (!base.Save(fs))
			{
				return false;
			}
			// This order must match Load field for field. The points go out as a count followed by
			// x, y, z floats for each point.
			fs.Writer.Write((int)CollideShape);
			EditSLBinary.SaveVector3(fs, Position);
			fs.Writer.Write(Radius);
			fs.Writer.Write(Length);
			fs.Writer.Write(Width);
			fs.Writer.Write(Height);
			fs.Writer.Write(LstPoints.Count);
			for (int i = 0; i < LstPoints.Count; i++)
			{
				fs.Writer.Write(LstPoints[i].x);
				fs.Writer.Write(LstPoints[i].y);
				fs.Writer.Write(LstPoints[i].z);
			}
			return true;
		}
		#endregion
		/// <summary>
		/// 更新点集
		/// </summary>
		/// <param name="list">更新的点集</param>
		/// <returns>是否更新</returns>
		public bool UpdatePointLst(List<Vector3> list)
		{
			if (null == list)
			{
				return false;
			}
			// A missing or differently sized list is taken at once. An equal-sized one is compared
			// element by element with Equals and taken at the first difference. True means the
			// list was replaced and the box rebuilt. The stored list is the caller's object
			// itself.
			if (null == _lstPoints)
			{
				LstPoints = list;
				return true;
			}
			if (list.Count != _lstPoints.Count)
			{
				LstPoints = list;
				return true;
			}
			bool isPointLstChanged = false;
			for (int i = 0; i < _lstPoints.Count; i++)
			{
				if (!_lstPoints[i].Equals(list[i]))
				{
					isPointLstChanged = true;
					break;
				}
			}
			if (isPointLstChanged)
			{
				LstPoints = list;
				return true;
			}
			return false;
		}
		/// <summary>
		/// 创建网格list
		/// </summary>
		/// <returns></returns>
		public List<Mesh> CreateMeshList()
		{
			// n points give n-1 meshes, one per neighbouring pair; for example, 3 points give
			// meshes for p0→p1 and p1→p2. Fewer than two points return null rather than an empty
			// list.
			if (null == _lstPoints || _lstPoints.Count < 2)
			{
				return null;
			}
			List<Mesh> lstMesh = new List<Mesh>();
			Vector3 start = Vector3.zero;
			for (int i = 0; i < _lstPoints.Count; ++i)
			{
				if (0 == i)
				{
					start = _lstPoints[i];
					continue;
				}
				lstMesh.Add(BuildBoxMesh(start, _lstPoints[i]));
				start = _lstPoints[i];
			}
			return lstMesh;
		}
		/// <summary>
		/// 创建盒子网格模型
		/// </summary>
		/// <param name="start">起始点</param>
		/// <param name="end">终点</param>
		/// <returns>mesh</returns>
		public Mesh BuildBoxMesh(Vector3 start, Vector3 end)
		{
			int nCorner = 8;
			int nIndicdes = 36;			
			Vector3[] corner = new Vector3[nCorner];
			Vector3[] normals = new Vector3[nCorner];

			// The index list holds 12 triangles over 8 corners. Corners 0–3 are the face standing
			// on the segment, and 4–7 are the same face shifted sideways.
			int[] indices0 =
			{
				0, 1, 2,
				0, 2, 3,
				1, 5, 6,
				1, 6, 2,
				2, 6, 7,
				2, 7, 3,
				3, 7, 4,
				3, 4, 0,
				4, 5, 1,
				4, 1, 0,
				5, 7, 6,
				5, 4, 7
			};
			Vector3 p0 = end;
			Vector3 p1 = start;

			Vector3 offset = new Vector3(0.0f, _height, 0.0f);
			// The sideways direction is horizontal and perpendicular to the segment, scaled to
			// 0.5, so the mesh is 0.5 thick whatever Width holds. For example, start (0,0,0) and
			// end (2,0,0) give Cross((2,0,0), up) = (0,0,2), hence an offset of (0,0,0.5).
			Vector3 offsetCross = Vector3.Cross(end - start, Vector3.up);
			offsetCross.Normalize();
			offsetCross = 0.5f * offsetCross;
			
			corner[0] = p0;
			corner[1] = p1;
			corner[2] = p1 + offset;
			corner[3] = p0 + offset;
			corner[4] = p0 + offsetCross;
			corner[5] = p1 + offsetCross;
			corner[6] = p1 + offset + offsetCross;
			corner[7] = p0 + offset + offsetCross;


			// Corners are shared by several triangles, so each corner keeps the normal of the last
			// triangle in the index list that touches it.
			for (int i = 0; i < nIndicdes; i += 3)
			{
				Vector3 v0 = new Vector3(corner[indices0[i]].x, corner[indices0[i]].y, corner[indices0[i]].z);
				Vector3 v1 = new Vector3(corner[indices0[i + 1]].x, corner[indices0[i + 1]].y, corner[indices0[i + 1]].z);
				Vector3 v2 = new Vector3(corner[indices0[i + 2]].x, corner[indices0[i + 2]].y, corner[indices0[i + 2]].z);

				Vector3 normal = Vector3.Cross(v0 - v1, v1 - v2);
				normal.Normalize();

				normals[indices0[i]].x = normal.x;
				normals[indices0[i]].y = normal.y;
				normals[indices0[i]].z = normal.z;

				normals[indices0[i + 1]].x = normal.x;
				normals[indices0[i + 1]].y = normal.y;
				normals[indices0[i + 1]].z = normal.z;

				normals[indices0[i + 2]].x = normal.x;
				normals[indices0[i + 2]].y = normal.y;
				normals[indices0[i + 2]].z = normal.z;
			}
			return new Mesh
			{
				vertices = corner,
				triangles = indices0,
				normals = normals
			};
		}
		#endregion
	}
}
