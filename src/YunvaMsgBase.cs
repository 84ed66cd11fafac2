/// <summary>
/// Builds a response or notification object from a numeric command ID and an untyped parser, and
/// returns it as a YunvaMsgBase. GetMsg maps each of twelve listed IDs to one message type and
/// passes the parser unchanged to that type's constructor.
/// </summary>
public class YunvaMsgBase
{		
		public YunvaMsgBase()
		{
		}

		public static YunvaMsgBase GetMsg(uint CmdId,object Parser)
		{
				
				switch(CmdId)
				{
						case 69635:
								return new YunvaIM.ImThirdLoginResp(Parser);
						case 102402:
								return new YunvaIM.ImRecordStopResp(Parser);
						case 102409:
								return new YunvaIM.ImSpeechStopResp(Parser);
						case 102404:
								return new YunvaIM.ImRecordFinishPlayResp(Parser);
						case 69654:
								return new YunvaIM.ImNetStateNotify(Parser);
						case 102421:
								return new YunvaIM.ImRecordVolumeNotify(Parser);
						case 69651:
								return new YunvaIM.ImReconnectionNotify(Parser);
						case 102417:
								return new YunvaIM.ImUploadFileResp(Parser);
						case 102419:
								return new YunvaIM.ImDownLoadFileResp(Parser);
						case 102422:
								return new YunvaIM.ImPlayPercentNotify(Parser);
						case 69653:
								return new YunvaIM.ImGetThirdBindInfoResp(Parser);
						case 90120:
								return new YunvaIM.ImChannelLoginResp(Parser);
						default:
								break;
				}
				// Any unlisted ID falls through to here and yields null, so callers must check the
				// result before using it.
				return null;
		}
}
