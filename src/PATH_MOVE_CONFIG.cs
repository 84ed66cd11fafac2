/*
 * Configures a path-movement sequence of five check points, plus the map, position, buff and
 * camera settings for failure and completion. load_data builds each CHECK_POINT from nine 4-byte
 * values, then reads six trailing fields, for 5 × 36 + 24 = 204 bytes.
 */
using System.IO;

public class PATH_MOVE_CONFIG : DATA_CONFIG
{
    //移动时候的自然环境
    public const int MOVE_ENV_GROUND = 0;           //在地面
    public const int MOVE_ENV_STANDFLY = 1;         //站着飞
    public const int MOVE_ENV_SITFLY = 2;           //坐着飞
    
    //使用模型的类型
    public const int MODEL_USE_CURRENT = 0;         //使用当前模型
    public const int MODEL_USE_CHANGE = 1;          //变身acitonType
    public const int MODEL_USE_RIDE = 2;         	//骑马jumpPointpath
    
    public const int CHECK_POINT_NUM_MAX = 5;        //一次演出的巡航路径最大条数
    public PATH_MOVE_CONFIG()
    {
    }
    public class CHECK_POINT
    {
        public uint path_id;                    //检查点触发的path_move 的id, 0表示不巡航
        public int move_env;                    //移动的自然环境 详见上面定义
        public int stay_time_on_end;            //到达本CP后停留的时间, 单位秒 控制对话的次数
        public int get_buff_on_start;           //开始巡航时 获得的buffer
        public int remove_buff_on_end;          //巡航结束时 脱去的buffer
        public int mapid;                       //巡航所在的地图,客户端错误验证用,-1表示本地图
        public uint qte_id;                      //到达捡查点以后开始的QTE id
        public int model_use_type;              //模型使用的类型
        public uint path_move_model;             //使用替换模型时使用的模型ID, model_use_type 为MODEL_USE_RIDE时 为jumpPointPath id
    }
    /// <summary>
    /// CHECK_POINT is a class, so every slot is null until load_data runs, which fills all five.
    /// </summary>
    public CHECK_POINT[] check_points = new CHECK_POINT[CHECK_POINT_NUM_MAX];    
    public int failed_back_to_mapid;                //失败时回到的地图
    public float failed_back_to_pos_x;              //失败时回到的位置 x
    public float failed_back_to_pos_y;              //失败时回到的位置 y
    public float failed_back_to_pos_z;              //失败时回到的位置 z
    public int get_buff_on_finished;                //巡航演出完成时得到的buff
    public uint is_change_cam_param;                 //是否调整相机参数 0表示不调，1表示调整
    public override void load_data(BinaryReader br)
    {
        for (int i = 0;i < check_points.Length; i++)
        {
            // Each check point is built fresh and stored only after all nine of its fields are
            // read, so a read that throws partway leaves that slot as it was.
            CHECK_POINT cp = new CHECK_POINT();
            cp.path_id = br.ReadUInt32();
            cp.move_env = br.ReadInt32();
            cp.stay_time_on_end = br.ReadInt32();
            cp.get_buff_on_start = br.ReadInt32();
            cp.remove_buff_on_end = br.ReadInt32();
            cp.mapid = br.ReadInt32();
            cp.qte_id = br.ReadUInt32();
            cp.model_use_type = br.ReadInt32();
            // path_move_model is always read as unsigned. model_use_type changes how its value is
            // used, not how it is encoded.
            cp.path_move_model = br.ReadUInt32();
            this.check_points[i] = cp;
        }
        this.failed_back_to_mapid = br.ReadInt32();
        this.failed_back_to_pos_x = br.ReadSingle();
        this.failed_back_to_pos_y = br.ReadSingle();
        this.failed_back_to_pos_z = br.ReadSingle();
        this.get_buff_on_finished = br.ReadInt32();
        this.is_change_cam_param = br.ReadUInt32();
    }
}
