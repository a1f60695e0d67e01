-- First data of a new portal database: the settings the code reads (xy_configuration),
-- an administrator group and account, a guest group for new members, one game with a
-- server and a port, one news category with two articles.
GO
-- Settings: Site and theme
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_theme','default',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_site','127.0.0.1:8080',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sitelang','zh_cn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('news_page_size','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('server_page_size','20',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('huodong_page_size','9',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_max_online_count','0',0);
GO
-- Settings: Login cookie
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_cookie_name','xy',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_cookie_domain','',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_cookie_timeout','1440',0);
GO
-- Settings: Security: password lock-out, admin safety code, alert mail
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys-cef-entpwd-error','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys-cef-entpwd-wait','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('anquanyouxiang','admin@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sign_login_key','safe123',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('rules_sign_code_count','5',0);
GO
-- Settings: Registration rules
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_sys','on',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_uservcode','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_citys','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_phone','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_email','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_realname','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_realcard','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_check','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_reg_mail_send','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('user_checked_mail_send','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_user_name_length','4',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_user_password_length','6',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_user_name_error','admin,administrator,root,system',0);
GO
-- Settings: Mail: SMTP sink on 127.0.0.1:2525 (keys for EmailManage) and the mail texts
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_smtp_host','127.0.0.1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_smtp_port','2525',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_smtp_from','portal@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt4_title','Verify your e-mail address',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt4','Hello $account, open $link to verify your e-mail address. ($data $time)',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt6_title','Your password was reset',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt6','Hello $account, your new password is $pwd. Sign in at $link ($data $time)',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt7_title','Reset your password',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mt7','Hello $account, open $mailnk to set a new password for $link ($data $time)',0);
GO
-- Settings: Experience (sysexp_*) and points (mall_*) awarded per action; VIP level thresholds in order 1..9
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_reg','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_reg','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_login','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_login','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_email','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_email','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_phone','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_phone','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_document','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_document','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_realname','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_realname','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_password','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_password','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_signin','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_signin','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_ticp','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_ticp','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_ticp_max','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_spread_people','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_spread_people','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('IsShowVip','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_1','100',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_2','300',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_3','600',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_4','1000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_5','2000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_6','4000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_7','8000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_8','15000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_level_9','30000',0);
GO
-- Settings: Platform currency and orders
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_station_moneyname','平台币',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_station_mtob','1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_station_btog','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('order_order_suffix','XY',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('order_order_min','1000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('order_order_max','9999',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('order_min_comp','0.01',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('order_max_comp','10000',0);
GO
-- Groups: ID 1 administrator (the group name that JudgePermissions lets do everything), ID 2 guest (new members)
INSERT INTO [xy_group] ([Name],[Multiple],[IsAdmin],[Describe],[Permissions]) VALUES ('administrator',1,1,'Administrators','');
INSERT INTO [xy_group] ([Name],[Multiple],[IsAdmin],[Describe],[Permissions]) VALUES ('guest',1,0,'Members','');
GO
-- Administrator account admin / admin888 (Password = XY.MD5 of the password), with the rows registration makes and a zero platform-currency balance
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'admin','admin','7FEF6171469E80D32C0559F88B377245',1,0,'',0);
INSERT INTO [xy_user_fields] ([UserId],[AppendTime],[AppendAccount],[Sui],[AppendIp],[LastTime],[LastIp],[IdCard],[RealName],[Email],[Phone],[Mobile],[QQ],[YY],[MSN],[WebSite],[Birthday],[Address],[Job],[Gender],[district]) VALUES (1,'2026-01-01 10:00:00','self','','127.0.0.1','2000-01-01 00:00:00','127.0.0.1','','','admin@localhost','','','','','','','2000-01-01 00:00:00','','','男','0|0|0|0');
INSERT INTO [xy_score] ([uID],[score],[uVip],[string3],[string4],[string5]) VALUES (1,0,0,'','','');
INSERT INTO [xy_live] ([UserId],[Live],[Score]) VALUES (1,0,0);
INSERT INTO [xy_currency] ([UserId],[Currency],[LockCurrency],[CanCurrency]) VALUES (1,0,0,0);
GO
-- A game (ID 1) with one open server (cynelios ID 1) and its port row
INSERT INTO [xy_games] ([Name],[Type],[Live],[ShowGroup],[OnFream],[WebSite],[Bbs],[Currency],[BitMoney],[CreateTime],[JoinTime],[OnPay],[IsDelete],[Hot],[Disc],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10],[G_Index],[G_PlayStyle],[Index],[IsRecommend],[OthIndex],[OthIsRecommend],[PayPage],[Img11],[Img12],[Img13],[Img14],[Img15],[Img16],[Img17],[Img18],[Img19],[Img20]) VALUES ('示例游戏','RPG',0,1,0,'','','元宝',10,'2026-01-01 10:00:00','2026-01-01 10:00:00',1,0,1,'','','','','','','','','','','',1,'',1,0,1,0,'','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('一区',1,1,'1','1','2026-01-01 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [xy_ports] ([GameId],[Unid],[GameName],[GameNubmer],[GameUrl],[PayUrl],[GameKey],[PayKey],[UserUrl],[UserKey],[CardUrl],[CardKey],[Info1],[Info2],[Info3],[Info4],[Info5],[Info6],[Info7],[Info8],[Info9],[PortEngine]) VALUES (1,'','demo','1','','','','','','','','','','','','','','','','','','');
GO
-- News category (ID 1, /news/news.html) and two articles in it
INSERT INTO [xy_category] ([categoryName],[categoryClass],[categoryBase],[IsDelete],[Indexes],[IsGameCategory],[GameId]) VALUES ('新闻','news',0,0,1,0,0);
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('网站开通','游戏平台今天开通。','本站','2026-01-02 09:00:00','admin',0,'',0,1,1,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('示例游戏一区开服','示例游戏一区已经开放。','本站','2026-01-03 09:00:00','admin',0,'',0,1,1,0,'','');
GO
