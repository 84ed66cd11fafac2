/// <summary>
/// 窗口配置
/// </summary>
public class UIConfig
{
	/// <summary>
	/// Registers each dialog class listed below with UIManager and pairs each one with a
	/// UIStage.UIStageType value. The method takes no input and keeps no state of its own, so all
	/// of its effects live in UIManager. The calls run from top to bottom in source order and are
	/// grouped by stage: the Login dialogs come first, then the Special set, then the much larger
	/// Game set. To add a dialog, add one more Register call that names the class as the generic
	/// argument and passes the stage it belongs to.
	/// </summary>
	public static void Register()
	{
        //login
        UIManager.Register<DlgLogin>(UIStage.UIStageType.Login);
        // DlgSelectRole through DlgNotice pass the same Login stage as DlgLogin above them. The
        // Login group ends at DlgNotice, because the next call switches the stage to Special.
        UIManager.Register<DlgSelectRole>(UIStage.UIStageType.Login);
        UIManager.Register<DlgCreateRole>(UIStage.UIStageType.Login);
        UIManager.Register<DlgServerSelect>(UIStage.UIStageType.Login);
        UIManager.Register<DlgNotice>(UIStage.UIStageType.Login);

        // From here through DlgWaitingForLogin the stage is Special, a third value besides Login
        // and Game. Any per-stage handling in UIManager therefore treats these message box,
        // loading, tip, quit and waiting dialogs apart from both of the other groups.
        UIManager.Register<DlgMsgBox>(UIStage.UIStageType.Special);
        UIManager.Register<DlgMsgBoxManager>(UIStage.UIStageType.Special);
        UIManager.Register<DlgLoading>(UIStage.UIStageType.Special);
        UIManager.Register<DlgTipMan>(UIStage.UIStageType.Special);        
        UIManager.Register<DlgQuitGame>(UIStage.UIStageType.Special);
        UIManager.Register<DlgWaiting>(UIStage.UIStageType.Special);
        // DlgWaitingForLogin is passed the Special stage, not Login, even though its name mentions
        // login. The stage argument decides its group; the name does not.
        UIManager.Register<DlgWaitingForLogin>(UIStage.UIStageType.Special);

        // Every remaining call in the method passes UIStageType.Game, from DlgConsole down to
        // DlgMarriageInfoHelp. The comments inside this block only label feature groupings and
        // never change the stage argument.
        UIManager.Register<DlgConsole>(UIStage.UIStageType.Game);
        // Nothing in this method reads the order of the calls, so whether that order matters
        // depends only on UIManager.Register.
        UIManager.Register<DlgMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgJoystick>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMainMenu>(UIStage.UIStageType.Game);
        UIManager.Register<DlgInventory>(UIStage.UIStageType.Game);
        // DlgEquip is one of several Equip dialogs. DlgEquipMain, DlgEquipReinforce,
        // DlgEquipHover, DlgEquipForge, DlgEquipCompose, DlgEquipDecompose, DlgEquipHelp and
        // DlgEquipHoverPropPreview are each registered separately further down, all with the Game
        // stage.
        UIManager.Register<DlgEquip>(UIStage.UIStageType.Game);
        UIManager.Register<DlgDungeon>(UIStage.UIStageType.Game);
        UIManager.Register<DlgInstanceResult>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGeneralItemBuy>(UIStage.UIStageType.Game);
        UIManager.Register<DlgPlayerProp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgQTE>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkin>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgNoticeArrow>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkillMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkillActive>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkillPassive>(UIStage.UIStageType.Game);
        // The team dialogs start here. DlgTeamMatch and DlgTeamWaiting are registered farther
        // down, so searching for the DlgTeam prefix finds all of them.
        UIManager.Register<DlgTeamMate>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTeamNearPlayer>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSceneOpen>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFSDialog>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipReinforce>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipHover>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLevelUp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHostRename>(UIStage.UIStageType.Game);
        UIManager.Register<DlgQuickAction>(UIStage.UIStageType.Game);
        // The DlgGuid dialogs are spread out: DlgGuidNewSkillCtrl and DlgGuidChangeView are
        // registered here, and DlgGuidMoving a few calls later.
        UIManager.Register<DlgGuidNewSkillCtrl>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGuidChangeView>(UIStage.UIStageType.Game);
        // The Adventure dialogs are grouped here, while DlgAdventureHelp is registered farther
        // down among the other help dialogs.
        UIManager.Register<DlgAdventureMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAdventureAchieve>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAdventureLevel>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAdventureName>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCameraMove>(UIStage.UIStageType.Game);
        UIManager.Register<DlgNoticeDialog>(UIStage.UIStageType.Game);
        UIManager.Register<DlgActivity>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHelpHint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGuidMoving>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMessageCenter>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHintCover>(UIStage.UIStageType.Game);
        // The chat dialogs begin here and continue in several places further down: DlgChatFriend,
        // DlgChatEmotion, DlgChatBlack, DlgChatTempFriend, DlgChatMail, DlgChatFoe, DlgChatTip,
        // DlgChatOfflineFriend, DlgChatKakaoFriend and DlgChatKakaoFriendInvite. All of them use
        // the Game stage.
        UIManager.Register<DlgChatMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatNormal>(UIStage.UIStageType.Game);
        UIManager.Register<DlgNormalDialog>(UIStage.UIStageType.Game);
        UIManager.Register<DlgProgressBar>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTeamMatch>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLevelUnlock>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatFriend>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMap>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatEmotion>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatBlack>(UIStage.UIStageType.Game);
        UIManager.Register<DlgDailyTask>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatTempFriend>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatMail>(UIStage.UIStageType.Game);
        // DlgSystemMail, DlgChatMail and the later DlgMailEdit are separate classes, and each
        // needs its own Register call.
        UIManager.Register<DlgSystemMail>(UIStage.UIStageType.Game);
        // The Servant dialogs run from here to DlgServantSummon, with DlgMount in between.
        // DlgServantSkillInfo, DlgServantExpStone and DlgServantHelp are registered later in the
        // method.
        UIManager.Register<DlgMinionMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMount>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantPropertyMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantProperty>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantSkill>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantShape>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantCollection>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantSummon>(UIStage.UIStageType.Game);
        // DlgLottery and DlgLotteryResult are registered together here; DlgLotteryServant comes
        // farther down.
        UIManager.Register<DlgLottery>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLotteryResult>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipForge>(UIStage.UIStageType.Game);
        UIManager.Register<DlgBountyTask>(UIStage.UIStageType.Game);
        UIManager.Register<DlgItemHover>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTaskComplete>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMidas>(UIStage.UIStageType.Game);     //点金台
        UIManager.Register<DlgSkinMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgHostInfo>(UIStage.UIStageType.Game);     //峰会
        UIManager.Register<DlgHostMain>(UIStage.UIStageType.Game);
        // This block runs from DlgLeagueMain to DlgLeagueApplyList. Many more DlgLeague classes
        // are registered further down, covering war, dinner, boss, sacrifice, donation, record,
        // rank, power and help. All of them pass Game.
        UIManager.Register<DlgLeagueMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeague>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueMember>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueMemberMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueCreate>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueJoin>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueJoinOrCreate>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueApplyList>(UIStage.UIStageType.Game);
        // DlgFightPower is registered here, while DlgFightPointTip and DlgFightPointNotice appear
        // much later as separate classes.
        UIManager.Register<DlgFightPower>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTargetMenu>(UIStage.UIStageType.Game);
        UIManager.Register<DlgActivityMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCommonExp>(UIStage.UIStageType.Game);
        // The Arena dialogs are split up. DlgArenaMain and DlgArenaOffLine are registered here,
        // the block from DlgArenaStart to DlgArenaAwardDesc follows shortly, the Arena3V3 classes
        // come later, and DlgArenaChoice is near the end.
        UIManager.Register<DlgArenaMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaOffLine>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRevive>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFlash>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLotteryServant>(UIStage.UIStageType.Game);
        UIManager.Register<DlgDungeonVictory>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTip3DMan>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaStart>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaResult>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaBestRanking>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaAwardInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaCombatLog>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaRankings>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaAwardDesc>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantSkillInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantExpStone>(UIStage.UIStageType.Game);
        // The rank dialogs from DlgRanksMain through DlgRankOccupationLevel form one block.
        // DlgRankFlower, DlgRankAchievement and DlgRankPretige are registered later, outside this
        // block.
        UIManager.Register<DlgRanksMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankPlayerFightPoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankPlayerlevel>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankPlayerArena>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankLeague>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRank3V3>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankBadmen>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankMountFightPoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankWingFightPoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankServentFightPoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankOccupationLevel>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTeamWaiting>(UIStage.UIStageType.Game);
        UIManager.Register<DlgActivityInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgStrengthPoint>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGameSetting>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMessageCenterList>(UIStage.UIStageType.Game);
        UIManager.Register<DlgInviteMessage>(UIStage.UIStageType.Game);
        // The Arena3V3 dialogs start here. DlgArena3V3Help, DlgArena3V3Ticket, DlgArena3V3Award
        // and DlgArena3V3Result are registered in later parts of the method.
        UIManager.Register<DlgArena3V3>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Match>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Start>(UIStage.UIStageType.Game);
        UIManager.Register<DlgServantHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipCompose>(UIStage.UIStageType.Game);
        UIManager.Register<DlgEquipDecompose>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTipProp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSwitchProf>(UIStage.UIStageType.Game);
        // DlgBountyHelp and DlgArena3V3Help are help dialogs registered here, apart from the
        // larger run of help dialogs further down.
        UIManager.Register<DlgBountyHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Help>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTargetMain>(UIStage.UIStageType.Game);

        //auction
        UIManager.Register<DlgAuctionSellSetting>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAuctionSell>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAuctionFilter>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAuctionSortSetting>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAuctionSearch>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAuctionMain>(UIStage.UIStageType.Game);

        //mail
        UIManager.Register<DlgMailEdit>(UIStage.UIStageType.Game);

        // DlgTaskMain and DlgFeederTask sit here. The other task-related classes, DlgDailyTask,
        // DlgBountyTask, DlgTaskComplete, DlgNewTaskNotify, DlgTaskHelp and DlgWeeklyTask, are
        // each registered elsewhere in the method.
        UIManager.Register<DlgTaskMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFeederTask>(UIStage.UIStageType.Game);
        // DlgObserve, DlgObserveMain and DlgObservePlayerProp are registered as three separate
        // classes, one after another.
        UIManager.Register<DlgObserve>(UIStage.UIStageType.Game);
        UIManager.Register<DlgObserveMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgObservePlayerProp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgExpProgress>(UIStage.UIStageType.Game);
        UIManager.Register<DlgItemCountSet>(UIStage.UIStageType.Game);

        // welfare
        UIManager.Register<DlgWelfare>(UIStage.UIStageType.Game);
        // DlgExchange sits inside the welfare grouping, while DlgExchangeRandom and
        // DlgExchangeMain are registered near the end under their own label.
        UIManager.Register<DlgExchange>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareSignIn>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareMultiAward>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareMultiAwardCenter>(UIStage.UIStageType.Game);
        // DlgWing is registered in the middle of the welfare grouping. The label above only marks
        // its position, and the call passes Game like its neighbours.
        UIManager.Register<DlgWing>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareSingleAward>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareCashBuy>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareOpenSvrFundBuy>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareContiLogin>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareLevelGift>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareSevenDays>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareSignInAccumulate>(UIStage.UIStageType.Game);
        // DlgActivityTimeLimit also sits in the welfare grouping. The other DlgActivity classes
        // are registered earlier, and DlgActivityFestaval later.
        UIManager.Register<DlgActivityTimeLimit>(UIStage.UIStageType.Game);

        UIManager.Register<DlgNewTaskNotify>(UIStage.UIStageType.Game);
        // DlgGameSettingMain and DlgGameSettingDetail are registered here, while DlgGameSetting
        // itself is registered earlier in the method.
        UIManager.Register<DlgGameSettingMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGameSettingDetail>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueWar>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueWarResult>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCommonSuccess>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Ticket>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Award>(UIStage.UIStageType.Game);

        //疲劳值
        UIManager.Register<DlgFatigueClear>(UIStage.UIStageType.Game);

        // DlgLeagueDinnerPush is registered later, apart from DlgLeagueDinner.
        UIManager.Register<DlgLeagueDinner>(UIStage.UIStageType.Game);

        //gem
        UIManager.Register<DlgGemInlay>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGemMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGemCompose>(UIStage.UIStageType.Game);

        UIManager.Register<DlgVoiceRecording>(UIStage.UIStageType.Game);
		// The help dialogs from DlgEquipHelp to DlgLeagueActivityHelp are registered as one run.
		// Other help classes, such as DlgWingHelp, DlgLeagueHelp, DlgCashHelp, DlgChargeHelp,
		// DlgGeneralizeHelp, DlgLeagueKPHelp and DlgMarriageInfoHelp, appear in other places.
		UIManager.Register<DlgEquipHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkinHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMountHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgTaskHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgAdventureHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgDungeonHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkillHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueActivityHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueDonation>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChangeName>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareCode>(UIStage.UIStageType.Game);
        UIManager.Register<DlgInventoryUnlock>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeaguePower>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWingHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueChangeName>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFightPointTip>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFightPointNotice>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareFirstCharge>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareCashReclaim>(UIStage.UIStageType.Game);
        // DlgGemSlotRefine is registered here, apart from the gem block above it.
        UIManager.Register<DlgGemSlotRefine>(UIStage.UIStageType.Game);

        //chargevip
        UIManager.Register<DlgChargeVIP>(UIStage.UIStageType.Game);
        // DlgChargeHelp is registered further down, outside this charge grouping.
        UIManager.Register<DlgChargeMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCharge>(UIStage.UIStageType.Game);

        UIManager.Register<DlgLeagueRecord>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueDinnerPush>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueWarPush>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArena3V3Result>(UIStage.UIStageType.Game);

        // flower
        UIManager.Register<DlgFlowerGive>(UIStage.UIStageType.Game);
        UIManager.Register<DlgFlowerReceive>(UIStage.UIStageType.Game);
        UIManager.Register<DlgVIPGift>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankFlower>(UIStage.UIStageType.Game);
        UIManager.Register<DlgCashHelp>(UIStage.UIStageType.Game);

        // charge help
        UIManager.Register<DlgChargeHelp>(UIStage.UIStageType.Game);

        // DlgWelfareNotice1 through DlgWelfareNotice5 are five distinct classes. Each one is
        // registered by its own call, so a sixth would need a call of its own.
        UIManager.Register<DlgWelfareNotice1>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareNotice2>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareNotice3>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareNotice4>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWelfareNotice5>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatFoe>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatTip>(UIStage.UIStageType.Game);

		//battle
		UIManager.Register<DlgBattle>(UIStage.UIStageType.Game);
		// The battle grouping also holds DlgExpCompensation, DlgLeagueWarInfo, DlgLeagueRank and
		// DlgRankAchievement, all passed the same Game stage.
		UIManager.Register<DlgBattleResult>(UIStage.UIStageType.Game);
		UIManager.Register<DlgBattleStart>(UIStage.UIStageType.Game);
		UIManager.Register<DlgExpCompensation>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueWarInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgBattleRank>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueRank>(UIStage.UIStageType.Game);
        UIManager.Register<DlgBattleAward>(UIStage.UIStageType.Game);
        UIManager.Register<DlgRankAchievement>(UIStage.UIStageType.Game);
		UIManager.Register<DlgBattleInfo>(UIStage.UIStageType.Game);

        //game memory
        UIManager.Register<DlgMemoryDeficiency>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMemoryWarning>(UIStage.UIStageType.Game);

        //推荐有礼
        UIManager.Register<DlgGeneralize>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGeneralizeBind>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGeneralizeMain>(UIStage.UIStageType.Game);

        UIManager.Register<DlgRankPretige>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueBoss>(UIStage.UIStageType.Game);
        UIManager.Register<DlgArenaChoice>(UIStage.UIStageType.Game);
        // The ChaosBattle dialogs are four separate classes registered in a row.
        UIManager.Register<DlgChaosBattle>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChaosBattleAward>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChaosBattleResult>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChaosBattleKill>(UIStage.UIStageType.Game);
        UIManager.Register<DlgGeneralizeHelp>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueKPHelp>(UIStage.UIStageType.Game);
        // DlgLeagueBossPush and DlgLeagueBossActivity follow the earlier DlgLeagueBoss call.
        UIManager.Register<DlgLeagueBossPush>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueBossActivity>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSkillBlood>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueSacrifice>(UIStage.UIStageType.Game);
        UIManager.Register<DlgLeagueSacrificeAssist>(UIStage.UIStageType.Game);
        UIManager.Register<DlgSharePictures>(UIStage.UIStageType.Game);

        // 累计失败X次提升挑战次数
        UIManager.Register<DlgDungeonRandom>(UIStage.UIStageType.Game);

        // kakao
        UIManager.Register<DlgChatOfflineFriend>(UIStage.UIStageType.Game);
        UIManager.Register<DlgChatKakaoFriend>(UIStage.UIStageType.Game);

        // push
        UIManager.Register<DlgPushSetting>(UIStage.UIStageType.Game);

        // DlgChatKakaoFriendInvite is registered after the push section rather than next to
        // DlgChatKakaoFriend. Nothing in this method makes that position matter.
        UIManager.Register<DlgChatKakaoFriendInvite>(UIStage.UIStageType.Game);

        // line
        UIManager.Register<DlgLineNoticePage>(UIStage.UIStageType.Game);

        UIManager.Register<DlgEquipHoverPropPreview>(UIStage.UIStageType.Game);

        // whats new
        UIManager.Register<DlgWhatsNewMain>(UIStage.UIStageType.Game);
        // DlgWhatsNewMain and DlgWhatsNew1 through DlgWhatsNew4 are each distinct classes with
        // their own Register call.
        UIManager.Register<DlgWhatsNew1>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWhatsNew2>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWhatsNew3>(UIStage.UIStageType.Game);
        UIManager.Register<DlgWhatsNew4>(UIStage.UIStageType.Game);

        // 情缘
        UIManager.Register<DlgMarryEngaged>(UIStage.UIStageType.Game);
        // The marriage classes are registered together here, including DlgMarryEngaged, whose
        // prefix differs from the others. DlgMarriageWeddingPush and DlgMarriageInfoHelp are
        // registered at the very end of the method.
        UIManager.Register<DlgMarriageInfoEngagedMain>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfoEngagedWedding>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfoEngagedDress>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfoEngagedWeddingOpen>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfoEngagedSendInvite>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfoSingle>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageInfo>(UIStage.UIStageType.Game);
        UIManager.Register<DlgMarriageOpenReady>(UIStage.UIStageType.Game);

        UIManager.Register<DlgWeeklyTask>(UIStage.UIStageType.Game);

        // weekly exchange
        UIManager.Register<DlgExchangeRandom>(UIStage.UIStageType.Game);
        UIManager.Register<DlgExchangeMain>(UIStage.UIStageType.Game);

        // 节日
        UIManager.Register<DlgActivityFestaval>(UIStage.UIStageType.Game);

        UIManager.Register<DlgMarriageWeddingPush>(UIStage.UIStageType.Game);
        // This is the last registration. Any dialog class not listed above is never passed to
        // UIManager.Register by this method.
        UIManager.Register<DlgMarriageInfoHelp>(UIStage.UIStageType.Game);
    }
}
