-- Schema of the portal database (T-SQL). One table per model class of 007_comixvaviamodel/src
-- (table = class name, columns = public properties in declaration order; the key property
-- is the IDENTITY column, as Produce.Append never writes it and reads it back with max(id)),
-- then the tables that the SQL text names without a model class. Generated, then reviewed.
GO
CREATE TABLE [bbs_bk] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Gameid] nvarchar(max) NULL,
    [bkname] nvarchar(max) NULL,
    [IsDelete] int NULL,
    [img] nvarchar(max) NULL,
    [Jibie] int NULL
);
GO
CREATE TABLE [bbs_ft] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Userid] int NULL,
    [Title] nvarchar(max) NULL,
    [Content] nvarchar(max) NULL,
    [IsZD] int NULL,
    [IsTJ] int NULL,
    [datetime] datetime NULL,
    [bk] int NULL
);
GO
CREATE TABLE [bbs_ht] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Userid] int NULL,
    [ftId] int NULL,
    [Content] nvarchar(max) NULL,
    [datetime] datetime NULL
);
GO
CREATE TABLE [cf_gamelink] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [gameid] int NULL,
    [pErrorPage] nvarchar(max) NULL,
    [pPayPage] nvarchar(max) NULL,
    [pLoginpage] nvarchar(max) NULL,
    [pBbsPage] nvarchar(max) NULL,
    [pServicePage] nvarchar(max) NULL,
    [pClientDownload] nvarchar(max) NULL,
    [pGiftPage] nvarchar(max) NULL,
    [pServerPage] nvarchar(max) NULL,
    [pAnnounPage] nvarchar(max) NULL,
    [pCallBackPage] nvarchar(max) NULL,
    [pCallBackSynPage] nvarchar(max) NULL,
    [pFavoritesPage] nvarchar(max) NULL,
    [pFCMPage] nvarchar(max) NULL,
    [sPayType] int NULL,
    [WebSite] nvarchar(max) NULL
);
GO
CREATE TABLE [cf_merchants] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [mName] nvarchar(max) NULL,
    [mNumber] nvarchar(max) NULL,
    [mMark] nvarchar(max) NULL,
    [mDomain] nvarchar(max) NULL,
    [mHome] nvarchar(max) NULL,
    [mAccount] nvarchar(max) NULL,
    [mPassword] nvarchar(max) NULL,
    [mAddtime] datetime NULL,
    [mServerIp] nvarchar(max) NULL,
    [mAddUser] nvarchar(max) NULL,
    [IsDelete] bit NULL
);
GO
CREATE TABLE [cf_order] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PayOrderId] nvarchar(max) NULL,
    [FangShi] nvarchar(max) NULL,
    [OrderId] nvarchar(max) NULL,
    [State] int NULL,
    [SendCount] int NULL,
    [EndOff] bit NULL,
    [PayMoney] decimal(18,2) NULL,
    [GameMoney] decimal(18,2) NULL,
    [mNumber] nvarchar(max) NULL,
    [PayDate] datetime NULL,
    [OrderTime] datetime NULL,
    [PayGameResult] nvarchar(max) NULL,
    [PayResult] nvarchar(max) NULL,
    [PayUid] nvarchar(max) NULL,
    [SendTo] nvarchar(max) NULL,
    [Game] nvarchar(max) NULL,
    [Server] nvarchar(max) NULL
);
GO
CREATE TABLE [cf_paytype] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [MacId] int NULL,
    [PayType] nvarchar(max) NULL
);
GO
CREATE TABLE [cf_postlog] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [SendURL] nvarchar(max) NULL,
    [HandleURL] nvarchar(max) NULL,
    [Param] nvarchar(max) NULL,
    [Time] datetime NULL,
    [UserAgent] nvarchar(max) NULL,
    [IP] nvarchar(max) NULL,
    [Browser] nvarchar(max) NULL,
    [mac] nvarchar(max) NULL
);
GO
CREATE TABLE [cf_postuser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Ip] nvarchar(max) NULL,
    [uid] nvarchar(max) NULL,
    [mac] nvarchar(max) NULL,
    [mak] nvarchar(max) NULL,
    [addTime] datetime NULL,
    [loginCount] int NULL
);
GO
CREATE TABLE [cf_servers] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GameID] int NULL,
    [ServerID] int NULL,
    [StartTime] datetime NULL,
    [isStop] bit NULL,
    [isdelete] bit NULL
);
GO
CREATE TABLE [cf_uselinks] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uId] int NULL,
    [pErrorPage] nvarchar(max) NULL,
    [pPayPage] nvarchar(max) NULL,
    [pLoginpage] nvarchar(max) NULL,
    [pBbsPage] nvarchar(max) NULL,
    [pServicePage] nvarchar(max) NULL,
    [pGiftPage] nvarchar(max) NULL,
    [pServerPage] nvarchar(max) NULL,
    [pAnnounPage] nvarchar(max) NULL
);
GO
CREATE TABLE [cf_usersign] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [loginKEY] nvarchar(max) NULL,
    [payKEY] nvarchar(max) NULL,
    [phone] nvarchar(max) NULL,
    [QQ] nvarchar(max) NULL,
    [email] nvarchar(max) NULL,
    [bankNo] nvarchar(max) NULL,
    [bankAdr] nvarchar(max) NULL,
    [bankUser] nvarchar(max) NULL,
    [alipayAcc] nvarchar(max) NULL
);
GO
CREATE TABLE [cynelios] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [GameId] int NULL,
    [ShowGroup] bit NULL,
    [ServerNumber] nvarchar(max) NULL,
    [ServerNumber2] nvarchar(max) NULL,
    [StartDate] datetime NULL,
    [Circuit] nvarchar(max) NULL,
    [State] nvarchar(max) NULL,
    [OnPay] bit NULL,
    [IsDelete] bit NULL,
    [CreateDate] datetime NULL,
    [Img1] nvarchar(max) NULL,
    [Img2] nvarchar(max) NULL,
    [Img3] nvarchar(max) NULL,
    [Img4] nvarchar(max) NULL,
    [Img5] nvarchar(max) NULL,
    [Img6] nvarchar(max) NULL,
    [Img7] nvarchar(max) NULL,
    [Img8] nvarchar(max) NULL,
    [Img9] nvarchar(max) NULL,
    [Img10] nvarchar(max) NULL
);
GO
CREATE TABLE [houdong_game] (
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Biaoti] nvarchar(max) NULL,
    [Biaotu] nvarchar(max) NULL,
    [Jianjie] nvarchar(max) NULL,
    [Jiantu] nvarchar(max) NULL,
    [Xingzhi] nvarchar(max) NULL,
    [Neirong] nvarchar(max) NULL,
    [Tuijian] nvarchar(max) NULL,
    [TimeSta] datetime NULL,
    [TimeEnd] datetime NULL,
    [kong1] nvarchar(max) NULL,
    [kong2] nvarchar(max) NULL,
    [Category] int NULL
);
GO
CREATE TABLE [sms_bindPhone] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UID] int NULL,
    [BindTime] datetime NULL,
    [Phone] nvarchar(max) NULL
);
GO
CREATE TABLE [sms_house] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [s_Name] nvarchar(max) NULL,
    [s_Number] nvarchar(max) NULL,
    [password1] nvarchar(max) NULL,
    [password2] nvarchar(max) NULL,
    [Site] nvarchar(max) NULL,
    [ServerIp] nvarchar(max) NULL,
    [State] nvarchar(max) NULL,
    [Addtime] datetime NULL,
    [EndCount] int NULL
);
GO
CREATE TABLE [sms_Paylog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PayTime] datetime NULL,
    [PayMoney] decimal(18,2) NULL,
    [PayCount] int NULL,
    [PayUser] int NULL,
    [Manager] int NULL
);
GO
CREATE TABLE [sms_phonelog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Uid] int NULL,
    [SendCount] int NULL,
    [Phone] nvarchar(max) NULL,
    [SendCode] nvarchar(max) NULL,
    [LastSendTime] datetime NULL
);
GO
CREATE TABLE [sms_sends] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [hId] int NULL,
    [phonenumber] nvarchar(max) NULL,
    [messager] nvarchar(max) NULL,
    [sendTime] datetime NULL,
    [steta] nvarchar(max) NULL
);
GO
CREATE TABLE [sms_unphonelog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Uid] int NULL,
    [SendCount] int NULL,
    [Phone] nvarchar(max) NULL,
    [SendCode] nvarchar(max) NULL,
    [LastSendTime] datetime NULL
);
GO
CREATE TABLE [tg_neichong] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Moshi] nvarchar(max) NULL,
    [Dixin] decimal(18,2) NULL,
    [Zhuce] int NULL,
    [Chongzhi] decimal(18,2) NULL,
    [Chongzhik] decimal(18,2) NULL,
    [Zhucek] decimal(18,2) NULL
);
GO
CREATE TABLE [tg_Recharge] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DingDan] nvarchar(max) NULL,
    [Spread_ID] nvarchar(max) NULL,
    [Userid] int NULL,
    [R_Account] nvarchar(max) NULL,
    [R_Money] decimal(18,2) NULL,
    [GameID] int NULL,
    [ServerID] int NULL,
    [SPro] decimal(18,2) NULL,
    [SProEr] decimal(18,2) NULL,
    [D_Money] decimal(18,2) NULL,
    [D_MoneyEr] decimal(18,2) NULL,
    [DateTime] datetime NULL,
    [GameName] nvarchar(max) NULL,
    [ServerName] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_Recharge_Bl] (
    [JI] int NULL,
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] int NULL,
    [username] nvarchar(max) NULL,
    [Account] nvarchar(max) NULL,
    [fcbler] decimal(18,2) NULL,
    [fcbl] decimal(18,2) NULL,
    [datetime] datetime NULL,
    [State] int NULL
);
GO
CREATE TABLE [tg_Spread_Admin] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SpreadID] int NULL,
    [UserName] nvarchar(max) NULL,
    [UserID] int NULL,
    [GameID] int NULL,
    [ServerID] int NULL,
    [Account] nvarchar(max) NULL,
    [IP] nvarchar(max) NULL,
    [GameName] nvarchar(max) NULL,
    [ServerName] nvarchar(max) NULL,
    [date_ZC] datetime NULL
);
GO
CREATE TABLE [tg_SpreadUser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Spread_ID] nvarchar(max) NULL,
    [UserName] nvarchar(max) NULL,
    [SPro] decimal(18,2) NULL,
    [Sur_Money] decimal(18,2) NULL,
    [Cash_Money] decimal(18,2) NULL,
    [U_Card] nvarchar(max) NULL,
    [Phone] nvarchar(max) NULL,
    [QQ] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [D_Bank] nvarchar(max) NULL,
    [D_Account] nvarchar(max) NULL,
    [D_UserName] nvarchar(max) NULL,
    [datetime] datetime NULL,
    [SQ_Cash_Money] decimal(18,2) NULL,
    [yiji_id] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_SpreadUserDeil] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] int NULL,
    [Account] nvarchar(max) NULL,
    [ApplyMoney] decimal(18,2) NULL,
    [D_Bank] nvarchar(max) NULL,
    [D_Account] nvarchar(max) NULL,
    [D_UserName] nvarchar(max) NULL,
    [IsSH] int NULL,
    [Datetime] datetime NULL
);
GO
CREATE TABLE [vote_log] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UId] int NULL,
    [IP] nvarchar(max) NULL,
    [IpAdd] nvarchar(max) NULL,
    [Account] nvarchar(max) NULL,
    [Time] datetime NULL
);
GO
CREATE TABLE [vote_photos] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Account] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Time] datetime NULL,
    [ImgUrl] nvarchar(max) NULL
);
GO
CREATE TABLE [vote_rules] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [v1] int NULL,
    [v2] int NULL,
    [v3] int NULL,
    [v4] int NULL,
    [v5] int NULL,
    [v6] int NULL,
    [v7] int NULL,
    [v8] int NULL,
    [v9] int NULL,
    [v0] int NULL,
    [vnum] int NULL
);
GO
CREATE TABLE [vote_slides] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Alt] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Href] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL
);
GO
CREATE TABLE [vote_user] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UId] int NULL,
    [Account] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Votes] int NULL,
    [img] nvarchar(max) NULL,
    [langue] nvarchar(max) NULL
);
GO
CREATE TABLE [xcp_error] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [msg] nvarchar(max) NULL,
    [dtime] datetime NULL,
    [parms] nvarchar(max) NULL,
    [endoff] bit NULL,
    [Etype] nvarchar(max) NULL,
    [spID] int NULL
);
GO
CREATE TABLE [xcp_neichong] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CpUid] int NULL,
    [users] nvarchar(max) NULL,
    [money] decimal(18,2) NULL,
    [endoff] bit NULL,
    [Etype] nvarchar(max) NULL,
    [Guidc] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_AccountPassword] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SignMessage] nvarchar(max) NULL,
    [AccPid] nvarchar(max) NULL,
    [Pwd] nvarchar(max) NULL,
    [Account] nvarchar(max) NULL,
    [Isbound] bit NULL
);
GO
CREATE TABLE [xy_appeal] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Uid] int NULL,
    [account] nvarchar(max) NULL,
    [img1] nvarchar(max) NULL,
    [img2] nvarchar(max) NULL,
    [img3] nvarchar(max) NULL,
    [img4] nvarchar(max) NULL,
    [img5] nvarchar(max) NULL,
    [img6] nvarchar(max) NULL,
    [gameid] int NULL,
    [serverName] nvarchar(max) NULL,
    [uname] nvarchar(max) NULL,
    [ujob] nvarchar(max) NULL,
    [ulive] nvarchar(max) NULL,
    [ptype] nvarchar(max) NULL,
    [regname] nvarchar(max) NULL,
    [regnumber] nvarchar(max) NULL,
    [date] datetime NULL,
    [callName] nvarchar(max) NULL,
    [callPhone] nvarchar(max) NULL,
    [callEmail] nvarchar(max) NULL,
    [callQQ] nvarchar(max) NULL,
    [bigInfo] nvarchar(max) NULL,
    [AddTime] datetime NULL,
    [offstate] nvarchar(max) NULL,
    [offdate] datetime NULL,
    [offuser] nvarchar(max) NULL,
    [reward] int NULL,
    [HuiFu] nvarchar(max) NULL,
    [OnOver] bit NULL,
    [OnState] int NULL
);
GO
CREATE TABLE [xy_article] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] nvarchar(max) NULL,
    [Html] nvarchar(max) NULL,
    [Source] nvarchar(max) NULL,
    [AddTime] datetime NULL,
    [Author] nvarchar(max) NULL,
    [Comments] int NULL,
    [ToUrl] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    [IsShow] bit NULL,
    [Category] int NULL,
    [IsRecommend] bit NULL,
    [Keywords] nvarchar(max) NULL,
    [Description] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_authority] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Describe] nvarchar(max) NULL,
    [Role] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_cards] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CardId] bigint NULL,
    [CardInfo] nvarchar(max) NULL,
    [IsReceive] bit NULL
);
GO
CREATE TABLE [xy_category] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [categoryName] nvarchar(max) NULL,
    [categoryClass] nvarchar(max) NULL,
    [categoryBase] int NULL,
    [IsDelete] bit NULL,
    [Indexes] int NULL,
    [IsGameCategory] bit NULL,
    [GameId] int NULL
);
GO
CREATE TABLE [xy_common_district] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [level] int NULL,
    [usetype] int NULL,
    [upid] int NULL,
    [name] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_configuration] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Key] nvarchar(max) NULL,
    [Value] nvarchar(max) NULL,
    [isdelete] bit NULL
);
GO
CREATE TABLE [xy_CPL] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [PortUid] nvarchar(max) NULL,
    [HGameID] int NULL,
    [HServerID] int NULL,
    [HID] nvarchar(max) NULL,
    [HKey] nvarchar(max) NULL,
    [HCallBack] nvarchar(max) NULL,
    [UserTo] nvarchar(max) NULL,
    [UserKey] nvarchar(max) NULL,
    [BelongsTo] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_currency] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [Currency] decimal(18,2) NULL,
    [LockCurrency] decimal(18,2) NULL,
    [CanCurrency] decimal(18,2) NULL
);
GO
CREATE TABLE [xy_currency_log] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Userid] int NULL,
    [Currency] decimal(18,2) NULL,
    [Approach] nvarchar(max) NULL,
    [Date] datetime NULL
);
GO
CREATE TABLE [xy_daohang] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [WebSite] nvarchar(max) NULL,
    [OnPay] bit NULL,
    [GameID] int NULL,
    [ServerID] int NULL
);
GO
CREATE TABLE [xy_email_sns] (
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Uid] int NULL,
    [SendType] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [SendTime] datetime NULL,
    [IsUsed] bit NULL
);
GO
CREATE TABLE [xy_events] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Type] int NULL,
    [Message] nvarchar(max) NULL,
    [Information] nvarchar(max) NULL,
    [AccountId] nvarchar(max) NULL,
    [Date] datetime NULL,
    [ServerState] nvarchar(max) NULL,
    [BrowserState] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_gamecard] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [CName] nvarchar(max) NULL,
    [GameId] bigint NULL,
    [ServerId] bigint NULL,
    [VIP] int NULL,
    [CanRepeat] bit NULL,
    [CInfo] nvarchar(max) NULL,
    [Chtml] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_games] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Type] nvarchar(max) NULL,
    [Live] int NULL,
    [ShowGroup] bit NULL,
    [OnFream] bit NULL,
    [WebSite] nvarchar(max) NULL,
    [Bbs] nvarchar(max) NULL,
    [Currency] nvarchar(max) NULL,
    [BitMoney] int NULL,
    [CreateTime] datetime NULL,
    [JoinTime] datetime NULL,
    [OnPay] bit NULL,
    [IsDelete] bit NULL,
    [Hot] bit NULL,
    [Disc] nvarchar(max) NULL,
    [Img1] nvarchar(max) NULL,
    [Img2] nvarchar(max) NULL,
    [Img3] nvarchar(max) NULL,
    [Img4] nvarchar(max) NULL,
    [Img5] nvarchar(max) NULL,
    [Img6] nvarchar(max) NULL,
    [Img7] nvarchar(max) NULL,
    [Img8] nvarchar(max) NULL,
    [Img9] nvarchar(max) NULL,
    [Img10] nvarchar(max) NULL,
    [G_Index] int NULL,
    [G_PlayStyle] nvarchar(max) NULL,
    [Index] int NULL,
    [IsRecommend] bit NULL,
    [OthIndex] int NULL,
    [OthIsRecommend] bit NULL,
    [PayPage] nvarchar(max) NULL,
    [Img11] nvarchar(max) NULL,
    [Img12] nvarchar(max) NULL,
    [Img13] nvarchar(max) NULL,
    [Img14] nvarchar(max) NULL,
    [Img15] nvarchar(max) NULL,
    [Img16] nvarchar(max) NULL,
    [Img17] nvarchar(max) NULL,
    [Img18] nvarchar(max) NULL,
    [Img19] nvarchar(max) NULL,
    [Img20] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_group] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Multiple] bit NULL,
    [IsAdmin] bit NULL,
    [Describe] nvarchar(max) NULL,
    [Permissions] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_huodong] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [categoryName] nvarchar(max) NULL,
    [categoryClass] nvarchar(max) NULL,
    [categoryBase] int NULL,
    [IsDelete] bit NULL
);
GO
CREATE TABLE [xy_links] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Linkimg] nvarchar(max) NULL,
    [LinkName] nvarchar(max) NULL,
    [LinkHref] nvarchar(max) NULL,
    [LinkWindow] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_live] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] bigint NULL,
    [Live] int NULL,
    [Score] decimal(18,2) NULL
);
GO
CREATE TABLE [xy_mailpassword] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] bigint NULL,
    [links] nvarchar(max) NULL,
    [sendTime] datetime NULL,
    [used] bit NULL,
    [key1] nvarchar(max) NULL,
    [key2] nvarchar(max) NULL,
    [navthis] bit NULL
);
GO
CREATE TABLE [xy_mycard] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Card] nvarchar(max) NULL,
    [GameId] int NULL,
    [ServerId] int NULL,
    [CardType] int NULL,
    [UserID] int NULL,
    [Time] datetime NULL,
    [CardName] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_mygame] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] bigint NULL,
    [GameId] bigint NULL,
    [ServerId] bigint NULL,
    [LastJoin] datetime NULL
);
GO
CREATE TABLE [xy_nav] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [EName] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL,
    [IsShow] bit NULL,
    [target] bit NULL
);
GO
CREATE TABLE [xy_notes] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [pName] nvarchar(max) NULL,
    [pNumber] int NULL,
    [time] datetime NULL,
    [uID] int NULL,
    [scoredown] int NULL,
    [score] int NULL
);
GO
CREATE TABLE [xy_officail_config] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OfficalId] int NULL,
    [RunKey] nvarchar(max) NULL,
    [RunValue] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_official] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GameId] int NULL,
    [TempName] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_official_slideimg] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OfficialId] int NULL,
    [Official_src] nvarchar(max) NULL,
    [Official_href] nvarchar(max) NULL,
    [Official_title] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_offiicail_news] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OfficalKey] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [keywords] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [Html] nvarchar(max) NULL,
    [IsShow] bit NULL,
    [OfficalId] int NULL,
    [GameId] int NULL,
    [AddTime] datetime NULL
);
GO
CREATE TABLE [xy_order] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderId] nvarchar(max) NULL,
    [UserId] int NULL,
    [PayMoney] decimal(18,2) NULL,
    [PayGameMoney] decimal(18,2) NULL,
    [CreateTime] datetime NULL,
    [PayTime] datetime NULL,
    [CreateIp] nvarchar(max) NULL,
    [PayIp] nvarchar(max) NULL,
    [PayResults] nvarchar(max) NULL,
    [OnPay] bit NULL,
    [Staus] nvarchar(max) NULL,
    [PayType] nvarchar(max) NULL,
    [GameResults] nvarchar(max) NULL,
    [gameid] int NULL,
    [serverid] int NULL,
    [PostUser] nvarchar(max) NULL,
    [CurrCode] nvarchar(max) NULL,
    [PayOrderId] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_orderlog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderId] int NULL,
    [PayType] int NULL,
    [PayMoney] decimal(18,2) NULL,
    [UserId] int NULL,
    [LogTime] datetime NULL,
    [LogIp] nvarchar(max) NULL,
    [LogStaus] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_pCategory] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [pCategoryName] nvarchar(max) NULL,
    [ParentID] int NULL,
    [addTime] datetime NULL,
    [introduce] nvarchar(max) NULL,
    [isdelete] bit NULL,
    [about1] nvarchar(max) NULL,
    [about2] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_porder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [time] datetime NULL,
    [pName] nvarchar(max) NULL,
    [pID] int NULL,
    [pNumber] int NULL,
    [pWorth] int NULL,
    [usernum] int NULL,
    [uname] nvarchar(max) NULL,
    [address] nvarchar(max) NULL,
    [iscancel] bit NULL,
    [isdelete] bit NULL,
    [issend] bit NULL,
    [isautom] bit NULL,
    [state] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_ports] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [GameId] int NULL,
    [Unid] nvarchar(max) NULL,
    [GameName] nvarchar(max) NULL,
    [GameNubmer] nvarchar(max) NULL,
    [GameUrl] nvarchar(max) NULL,
    [PayUrl] nvarchar(max) NULL,
    [GameKey] nvarchar(max) NULL,
    [PayKey] nvarchar(max) NULL,
    [UserUrl] nvarchar(max) NULL,
    [UserKey] nvarchar(max) NULL,
    [CardUrl] nvarchar(max) NULL,
    [CardKey] nvarchar(max) NULL,
    [Info1] nvarchar(max) NULL,
    [Info2] nvarchar(max) NULL,
    [Info3] nvarchar(max) NULL,
    [Info4] nvarchar(max) NULL,
    [Info5] nvarchar(max) NULL,
    [Info6] nvarchar(max) NULL,
    [Info7] nvarchar(max) NULL,
    [Info8] nvarchar(max) NULL,
    [Info9] nvarchar(max) NULL,
    [PortEngine] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_prize] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] nvarchar(max) NULL,
    [Url] nvarchar(max) NULL,
    [EveryUse] int NULL,
    [EverydayFree] int NULL,
    [EverydayNum] int NULL,
    [BeginNumber] int NULL,
    [EndNumber] int NULL,
    [Vip1] int NULL,
    [Vip2] int NULL,
    [Vip3] int NULL,
    [Vip4] int NULL,
    [Vip5] int NULL,
    [Vip6] int NULL,
    [Vip7] int NULL,
    [Vip8] int NULL,
    [Vip9] int NULL,
    [isVirtual] bit NULL,
    [vName] nvarchar(max) NULL,
    [vNumber] int NULL
);
GO
CREATE TABLE [xy_prize_notes] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [time] datetime NULL,
    [userID] int NULL,
    [userNum] nvarchar(max) NULL,
    [pName] nvarchar(max) NULL,
    [isdelete] bit NULL,
    [freeNum] int NULL,
    [scoreNum] int NULL,
    [state] nvarchar(max) NULL,
    [isscore] bit NULL,
    [from] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_product] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [pName] nvarchar(max) NULL,
    [pWorth] int NULL,
    [pSellNumber] int NULL,
    [pNumber] int NULL,
    [pVipNeed] nvarchar(max) NULL,
    [pIsRecommend] nvarchar(max) NULL,
    [pIsVirtual] nvarchar(max) NULL,
    [pIsAutomatically] nvarchar(max) NULL,
    [pIsDiscount] nvarchar(max) NULL,
    [pDiscount] float NULL,
    [pUpTime] datetime NULL,
    [pUnderTime] datetime NULL,
    [pIntroduce] nvarchar(max) NULL,
    [isdelete] bit NULL,
    [pClass] int NULL,
    [imgurl1] nvarchar(max) NULL,
    [imgurl2] nvarchar(max) NULL,
    [imgurl3] nvarchar(max) NULL,
    [imgurl4] nvarchar(max) NULL,
    [imgurl5] nvarchar(max) NULL,
    [imgurl6] nvarchar(max) NULL,
    [imgurl7] nvarchar(max) NULL,
    [imgurl8] nvarchar(max) NULL,
    [imgurl9] nvarchar(max) NULL,
    [imgurl10] nvarchar(max) NULL,
    [disprice] int NULL,
    [index] int NULL,
    [what] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_qdday] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [userid] int NULL,
    [score] int NULL,
    [datetime] datetime NULL
);
GO
CREATE TABLE [xy_QT_Game] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [qtCode] nvarchar(max) NULL,
    [qtName] nvarchar(max) NULL,
    [qtImage] nvarchar(max) NULL,
    [qtJianjie] nvarchar(max) NULL,
    [qtMName] nvarchar(max) NULL,
    [qtBitlv] int NULL
);
GO
CREATE TABLE [xy_QT_MoneyLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [Msg] nvarchar(max) NULL,
    [PTMone] int NULL,
    [GMoney] int NULL,
    [date] datetime NULL
);
GO
CREATE TABLE [xy_QT_room] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [QID] int NULL,
    [QRBase] int NULL,
    [QRJoin] int NULL,
    [QRMax] int NULL,
    [QROnlineBse] int NULL,
    [QROpen] bit NULL,
    [QRName] nvarchar(max) NULL,
    [QRIndex] int NULL,
    [QRRoomId] nvarchar(max) NULL,
    [QRHost] nvarchar(max) NULL,
    [QRPort] nvarchar(max) NULL,
    [QRBootFile] nvarchar(max) NULL,
    [QRSiteid] nvarchar(max) NULL,
    [QRReferrer] nvarchar(max) NULL,
    [QRRecharge] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_QT_slider] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [qTitle] nvarchar(max) NULL,
    [qAlt] nvarchar(max) NULL,
    [qHref] nvarchar(max) NULL,
    [qImg] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_QT_Starts] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [sName] nvarchar(max) NULL,
    [sMin] int NULL,
    [sMax] int NULL,
    [sLive] int NULL
);
GO
CREATE TABLE [xy_Recharge] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Spread_ID] nvarchar(max) NULL,
    [Userid] int NULL,
    [R_Account] nvarchar(max) NULL,
    [R_Money] decimal(18,2) NULL,
    [GameID] int NULL,
    [ServerID] int NULL,
    [SPro] decimal(18,2) NULL,
    [D_Money] decimal(18,2) NULL,
    [DateTime] datetime NULL,
    [GameName] nvarchar(max) NULL,
    [ServerName] nvarchar(max) NULL,
    [Dingdan] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_Recharge_Bl] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] int NULL,
    [username] nvarchar(max) NULL,
    [Account] nvarchar(max) NULL,
    [fcbl] decimal(18,2) NULL,
    [datetime] datetime NULL,
    [State] int NULL
);
GO
CREATE TABLE [xy_recycle] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Type] int NULL,
    [DataId] int NULL,
    [Date] datetime NULL,
    [Information] nvarchar(max) NULL,
    [Account] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_rol] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [isrealname] bit NULL,
    [realCount] int NULL,
    [firstlogin] int NULL,
    [logintime] datetime NULL,
    [SignIn] int NULL,
    [SignInDate] datetime NULL,
    [SignInCount] int NULL,
    [sy_Key] nvarchar(max) NULL,
    [sy_Value] nvarchar(max) NULL,
    [sy_Run] bit NULL,
    [Email] nvarchar(max) NULL,
    [CheckMail] bit NULL,
    [sy_Key1] nvarchar(max) NULL,
    [sy_Value1] nvarchar(max) NULL,
    [sy_Key2] nvarchar(max) NULL,
    [sy_Value2] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_rules] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [OperationKey] nvarchar(max) NULL,
    [OperCount] int NULL,
    [OperTime] datetime NULL,
    [OperLastTime] datetime NULL,
    [OperMaxCount] int NULL
);
GO
CREATE TABLE [xy_safety] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AccIp] nvarchar(max) NULL,
    [RolMax] int NULL,
    [StopSection] int NULL,
    [StopSpan] bigint NULL,
    [Msg] nvarchar(max) NULL,
    [SendPhones] nvarchar(max) NULL,
    [SendEmails] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_safety_log] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [AccIp] nvarchar(max) NULL,
    [DataType] nvarchar(max) NULL,
    [Number1] int NULL,
    [Number2] int NULL,
    [Number3] int NULL,
    [StartTime] bigint NULL,
    [EndTime] bigint NULL,
    [date] datetime NULL
);
GO
CREATE TABLE [xy_score] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uID] int NULL,
    [score] int NULL,
    [uVip] int NULL,
    [string3] nvarchar(max) NULL,
    [string4] nvarchar(max) NULL,
    [string5] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_score_log] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [Change] decimal(18,2) NULL,
    [Date] datetime NULL,
    [Info] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_scorearticle] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [scorearticle] nvarchar(max) NULL,
    [key] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_sendaddress] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uID] int NULL,
    [name] nvarchar(max) NULL,
    [address] nvarchar(max) NULL,
    [phone] nvarchar(max) NULL,
    [zcode] nvarchar(max) NULL,
    [isdefault] bit NULL
);
GO
CREATE TABLE [xy_ShopArticle] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Title] nvarchar(max) NULL,
    [Html] nvarchar(max) NULL,
    [Source] nvarchar(max) NULL,
    [AddTime] datetime NULL,
    [Author] nvarchar(max) NULL,
    [Comments] int NULL,
    [ToUrl] nvarchar(max) NULL,
    [IsDelete] bit NULL,
    [IsShow] bit NULL,
    [Category] int NULL,
    [Image] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_slides] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Url] nvarchar(max) NULL,
    [Url2] nvarchar(max) NULL,
    [Url3] nvarchar(max) NULL,
    [Href] nvarchar(max) NULL,
    [Href2] nvarchar(max) NULL,
    [Href3] nvarchar(max) NULL,
    [Width] int NULL,
    [Height] int NULL,
    [Alt] nvarchar(max) NULL,
    [Title] nvarchar(max) NULL,
    [Html] nvarchar(max) NULL,
    [Page] nvarchar(max) NULL,
    [sIndex] int NULL
);
GO
CREATE TABLE [xy_Spread_Admin] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [SpreadID] int NULL,
    [UserName] nvarchar(max) NULL,
    [UserID] int NULL,
    [GameID] int NULL,
    [ServerID] int NULL,
    [Account] nvarchar(max) NULL,
    [IP] nvarchar(max) NULL,
    [GameName] nvarchar(max) NULL,
    [ServerName] nvarchar(max) NULL,
    [date_ZC] datetime NULL
);
GO
CREATE TABLE [xy_spreader] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [RealName] nvarchar(max) NULL,
    [Bank] nvarchar(max) NULL,
    [BankCard] nvarchar(max) NULL,
    [Phone] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [QQ] nvarchar(max) NULL,
    [MoneyBit] int NULL
);
GO
CREATE TABLE [xy_SpreadExtract] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [Money] decimal(18,2) NULL,
    [AddTime] nvarchar(max) NULL,
    [State] int NULL,
    [AdminId] int NULL
);
GO
CREATE TABLE [xy_SpreadExtractLog] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [ExtractId] int NULL,
    [Message] nvarchar(max) NULL,
    [Money] decimal(18,2) NULL,
    [AddTime] datetime NULL
);
GO
CREATE TABLE [xy_spreadlinks] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Userid] int NULL,
    [SpreadId] int NULL,
    [Links] nvarchar(max) NULL,
    [Gameid] int NULL,
    [Serverid] int NULL,
    [LinkName] nvarchar(max) NULL,
    [CanUse] bit NULL,
    [AddTime] datetime NULL,
    [UserEndTime] datetime NULL
);
GO
CREATE TABLE [xy_SpreadMoneyRelation] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [RelationID] int NULL,
    [Money] decimal(18,2) NULL,
    [PayTime] datetime NULL,
    [Gameid] int NULL,
    [ServerId] int NULL,
    [OrderId] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_spreadrelation] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [BaseId] int NULL,
    [LinkId] int NULL
);
GO
CREATE TABLE [xy_SpreadUser] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Spread_ID] nvarchar(max) NULL,
    [UserName] nvarchar(max) NULL,
    [SPro] decimal(18,2) NULL,
    [Sur_Money] decimal(18,2) NULL,
    [Cash_Money] decimal(18,2) NULL,
    [U_Card] nvarchar(max) NULL,
    [Phone] nvarchar(max) NULL,
    [QQ] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [D_Bank] nvarchar(max) NULL,
    [D_Account] nvarchar(max) NULL,
    [D_UserName] nvarchar(max) NULL,
    [datetime] datetime NULL,
    [SQ_Cash_Money] decimal(18,2) NULL
);
GO
CREATE TABLE [xy_SpreadUserDeil] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserID] int NULL,
    [Account] nvarchar(max) NULL,
    [ApplyMoney] decimal(18,2) NULL,
    [D_Bank] nvarchar(max) NULL,
    [D_Account] nvarchar(max) NULL,
    [D_UserName] nvarchar(max) NULL,
    [IsSH] int NULL,
    [Datetime] datetime NULL
);
GO
CREATE TABLE [xy_StaLog] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [userid] int NULL,
    [StaMoney_Now] decimal(18,2) NULL,
    [StaMoney_XH] decimal(18,2) NULL,
    [datetime] datetime NULL,
    [Type] nvarchar(max) NULL,
    [beizhu] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_stationOrder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderId] nvarchar(max) NULL,
    [PayMoney] decimal(18,2) NULL,
    [VMoney] decimal(18,2) NULL,
    [Date] datetime NULL,
    [PayDate] datetime NULL,
    [UserId] int NULL,
    [VipLive] int NULL,
    [PremLive] decimal(18,2) NULL,
    [Discount] decimal(18,2) NULL,
    [OrderState] bit NULL,
    [PayResults] nvarchar(max) NULL,
    [PayType] nvarchar(max) NULL,
    [CreateIp] nvarchar(max) NULL,
    [PayIp] nvarchar(max) NULL,
    [CurrCode] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_UCenter] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UC_uid] nvarchar(max) NULL,
    [XY_account] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_user_fields] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [AppendTime] datetime NULL,
    [AppendAccount] nvarchar(max) NULL,
    [Sui] nvarchar(max) NULL,
    [AppendIp] nvarchar(max) NULL,
    [LastTime] datetime NULL,
    [LastIp] nvarchar(max) NULL,
    [IdCard] nvarchar(max) NULL,
    [RealName] nvarchar(max) NULL,
    [Email] nvarchar(max) NULL,
    [Phone] nvarchar(max) NULL,
    [Mobile] nvarchar(max) NULL,
    [QQ] nvarchar(max) NULL,
    [YY] nvarchar(max) NULL,
    [MSN] nvarchar(max) NULL,
    [WebSite] nvarchar(max) NULL,
    [Birthday] datetime NULL,
    [Address] nvarchar(max) NULL,
    [Job] nvarchar(max) NULL,
    [Gender] nvarchar(max) NULL,
    [district] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_useraccount] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Account] nvarchar(max) NULL,
    [RealName] nvarchar(max) NULL,
    [Ts] datetime NULL,
    [Enable] bit NULL,
    [UsePeople] nvarchar(max) NULL,
    [Users] int NULL
);
GO
CREATE TABLE [xy_usermoney] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [xy_UserId] int NULL,
    [xy_Gamemonry] decimal(18,2) NULL,
    [xy_Paymonry] decimal(18,2) NULL,
    [xy_Moneyall] decimal(18,2) NULL
);
GO
CREATE TABLE [xy_useronline] (
    [ID] bigint IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [UserId] int NULL,
    [AccessCount] bigint NULL,
    [Pages] nvarchar(max) NULL,
    [AccessTime] datetime NULL,
    [stayTime] int NULL,
    [Ip] nvarchar(max) NULL,
    [BasePage] nvarchar(max) NULL,
    [OrterInfo] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_users] (
    [isdelete] bit NULL,
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Account] nvarchar(max) NULL,
    [Name] nvarchar(max) NULL,
    [Password] nvarchar(max) NULL,
    [Group] int NULL,
    [State] int NULL,
    [TestAccount] nvarchar(max) NULL,
    [IsBind] bit NULL
);
GO
CREATE TABLE [xy_VitualProduct] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [pId] int NULL,
    [Name] nvarchar(max) NULL,
    [Uid] int NULL,
    [cardId] nvarchar(max) NULL,
    [pswd] nvarchar(max) NULL,
    [addTime] datetime NULL,
    [sendTime] nvarchar(max) NULL,
    [isSend] bit NULL,
    [sendUser] nvarchar(max) NULL,
    [isdelete] bit NULL
);
GO
CREATE TABLE [xy_VtualKV] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [pID] int NULL,
    [Key] nvarchar(max) NULL,
    [Values] nvarchar(max) NULL
);
GO
CREATE TABLE [yx_url] (
    [Name] nvarchar(max) NULL,
    [Fu] nvarchar(max) NULL,
    [Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY
);
GO
-- Tables named in SQL text without a model class (sql-dialect.md 4.3).
GO
CREATE TABLE [bbs_jy] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL
);
GO
CREATE TABLE [bbs_qx] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL,
    [xaing] nvarchar(max) NULL
);
GO
CREATE TABLE [gongzi] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [userid] int NULL,
    [moshi] nvarchar(max) NULL,
    [dixin] decimal(18,2) NULL,
    [name] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_gongzi] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [userid] int NULL,
    [gongzi] decimal(18,2) NULL,
    [riqi] datetime NULL,
    [lei] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_users] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [account] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_xinzi] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [userid] int NULL,
    [neichongid] int NULL
);
GO
CREATE TABLE [tg_youxilian] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [youxi] nvarchar(max) NULL,
    [fu] nvarchar(max) NULL,
    [dizhi] nvarchar(max) NULL,
    [name] nvarchar(max) NULL,
    [sui] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_youxitankuang] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [chuangid] int NULL,
    [game] nvarchar(max) NULL,
    [fu] nvarchar(max) NULL
);
GO
CREATE TABLE [tg_youxiurl] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL,
    [dizhi] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_daonei] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [gameid] int NULL,
    [yangshi] nvarchar(max) NULL,
    [neirong] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_gameorder] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [OrderId] int NULL,
    [UserId] int NULL,
    [gameid] int NULL,
    [serverid] int NULL,
    [PayMoney] decimal(18,2) NULL,
    [PayTime] datetime NULL,
    [OnPay] bit NULL,
    [GameResults] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_log_torretix] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [addtime] datetime NULL,
    [msg] nvarchar(max) NULL,
    [url] nvarchar(max) NULL
);
GO
CREATE TABLE [xy_phoneValidation] (
    [ID] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [uid] int NULL,
    [phonenumber] nvarchar(max) NULL,
    [IsValidationed] int NULL,
    [LastDate] datetime NULL,
    [Sendunt] int NULL,
    [Sendunt2] int NULL,
    [Sendunt3] int NULL,
    [Sendunt4] int NULL,
    [Sendunt5] int NULL,
    [Sendunt6] int NULL,
    [Sendunt7] int NULL,
    [Sendunt8] int NULL,
    [Sendunt9] int NULL,
    [LastDate2] datetime NULL,
    [LastDate3] datetime NULL,
    [LastDate4] datetime NULL,
    [LastDate5] datetime NULL,
    [LastDate6] datetime NULL,
    [LastDate7] datetime NULL,
    [LastDate8] datetime NULL,
    [LastDate9] datetime NULL
);
GO
CREATE TABLE [youxi_tequan] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL,
    [vip1] decimal(18,2) NULL,
    [vip2] decimal(18,2) NULL,
    [vip3] decimal(18,2) NULL,
    [vip4] decimal(18,2) NULL,
    [vip5] decimal(18,2) NULL,
    [vip6] decimal(18,2) NULL,
    [vip7] decimal(18,2) NULL,
    [vip8] decimal(18,2) NULL,
    [vip9] decimal(18,2) NULL,
    [zt] int NULL
);
GO
CREATE TABLE [youxilian] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [youxi] nvarchar(max) NULL,
    [fu] nvarchar(max) NULL,
    [dizhi] nvarchar(max) NULL,
    [name] nvarchar(max) NULL,
    [sui] nvarchar(max) NULL
);
GO
CREATE TABLE [youxitankuang] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [fu] nvarchar(max) NULL,
    [game] nvarchar(max) NULL,
    [chuangid] int NULL,
    [xian] nvarchar(max) NULL
);
GO
CREATE TABLE [youxiurl] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL,
    [dizhi] nvarchar(max) NULL,
    [url] nvarchar(max) NULL,
    [fu] nvarchar(max) NULL,
    [game] nvarchar(max) NULL
);
GO
CREATE TABLE [youxixiazai] (
    [id] int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] nvarchar(max) NULL,
    [url] nvarchar(max) NULL,
    [dizhi] nvarchar(max) NULL,
    [fu] nvarchar(max) NULL,
    [game] nvarchar(max) NULL
);
GO
