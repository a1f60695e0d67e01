-- First data of a new portal database: the settings the code reads (xy_configuration),
-- an administrator group and account, a guest group for new members, one game with a
-- server and a port, one news category with two articles.
GO
-- Settings: Site and theme
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_theme','xy001',0);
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
-- Settings: Security: password lock-out, admin safety code, alert mail, signing key
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys-cef-entpwd-error','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys-cef-entpwd-wait','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('anquanyouxiang','admin@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sign_login_key','safe123',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('rules_sign_code_count','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_sign_key','097d3b0e4cdba70882ad02c85dd7d672',0);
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
INSERT INTO [xy_group] ([Name],[Multiple],[IsAdmin],[Describe],[Permissions]) VALUES ('guest',1,0,'Members','xinka_lingqu');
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
INSERT INTO [xy_ports] ([GameId],[Unid],[GameName],[GameNubmer],[GameUrl],[PayUrl],[GameKey],[PayKey],[UserUrl],[UserKey],[CardUrl],[CardKey],[Info1],[Info2],[Info3],[Info4],[Info5],[Info6],[Info7],[Info8],[Info9],[PortEngine]) VALUES (1,'','demo','1','','','','','','','','','','','','','','','','','','休闲游戏_1.2');
GO
-- News category (ID 1, /news/news.html) and two articles in it
INSERT INTO [xy_category] ([categoryName],[categoryClass],[categoryBase],[IsDelete],[Indexes],[IsGameCategory],[GameId]) VALUES ('新闻','news',0,0,1,0,0);
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('网站开通','游戏平台今天开通。','本站','2026-01-02 09:00:00','admin',0,'',0,1,1,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('示例游戏一区开服','示例游戏一区已经开放。','本站','2026-01-03 09:00:00','admin',0,'',0,1,1,0,'','');
GO
-- Back office: a member of the guest group (bo_member / member888) that the back office must refuse
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'bo_member','bo_member','8439188601F07FA68AB7E1BC6A7F67E0',2,0,'',0);
GO
-- Portal pages: settings the page routes read, an official-site game (ID 2, /demo.html,
-- template folder /official/website1/, 21 servers, 12 news), a game-news category (ID 2, class kfnotice, 12 articles),
-- events, nav, slides, VIP privileges, a friends link and a gift card for game 1.
GO
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_theme_box','xyb001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_svr_qq','10001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_svr_email','service@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sys_svr_phone','400-000-0000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('QQ_login','off',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('site_page_bottom','Portal footer',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_spread_people_pay','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_spread_people_pay_add','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_photo','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_ticp_top','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_1','30',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_2','60',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_3','90',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_4','120',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_5','150',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_6','180',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_7','210',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_8','240',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('live_outoff_9','270',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join1','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join2','20',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join3','30',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join4','40',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join5','50',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join6','60',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join7','70',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join8','80',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('befor_vip_join9','90',0);
GO
INSERT INTO [xy_games] ([Name],[Type],[Live],[ShowGroup],[OnFream],[WebSite],[Bbs],[Currency],[BitMoney],[CreateTime],[JoinTime],[OnPay],[IsDelete],[Hot],[Disc],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10],[G_Index],[G_PlayStyle],[Index],[IsRecommend],[OthIndex],[OthIsRecommend],[PayPage],[Img11],[Img12],[Img13],[Img14],[Img15],[Img16],[Img17],[Img18],[Img19],[Img20]) VALUES ('官网演示游戏','RPG',0,1,0,'/demo.html','','金币',10,'2026-01-01 10:00:00','2026-01-01 10:00:00',1,0,0,'官网演示游戏的介绍','','','','','','','','','','',2,'',2,0,2,0,'','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示01区',2,1,'1','1','2026-01-01 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示02区',2,1,'2','2','2026-01-02 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示03区',2,1,'3','3','2026-01-03 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示04区',2,1,'4','4','2026-01-04 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示05区',2,1,'5','5','2026-01-05 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示06区',2,1,'6','6','2026-01-06 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示07区',2,1,'7','7','2026-01-07 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示08区',2,1,'8','8','2026-01-08 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示09区',2,1,'9','9','2026-01-09 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示10区',2,1,'10','10','2026-01-10 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示11区',2,1,'11','11','2026-01-11 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示12区',2,1,'12','12','2026-01-12 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示13区',2,1,'13','13','2026-01-13 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示14区',2,1,'14','14','2026-01-14 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示15区',2,1,'15','15','2026-01-15 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示16区',2,1,'16','16','2026-01-16 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示17区',2,1,'17','17','2026-01-17 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示18区',2,1,'18','18','2026-01-18 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示19区',2,1,'19','19','2026-01-19 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示20区',2,1,'20','20','2026-01-20 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示21区',2,1,'21','21','2026-01-21 10:00:00','电信','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [xy_ports] ([GameId],[Unid],[GameName],[GameNubmer],[GameUrl],[PayUrl],[GameKey],[PayKey],[UserUrl],[UserKey],[CardUrl],[CardKey],[Info1],[Info2],[Info3],[Info4],[Info5],[Info6],[Info7],[Info8],[Info9],[PortEngine]) VALUES (2,'','demo2','2','','','','','','','','','','','','','','','','','','休闲游戏_1.2');
INSERT INTO [xy_official] ([GameId],[TempName],[Url]) VALUES (2,'website1','demo');
INSERT INTO [xy_officail_config] ([OfficalId],[RunKey],[RunValue]) VALUES (1,'slogan','官网演示标语');
INSERT INTO [xy_official_slideimg] ([OfficialId],[Official_src],[Official_href],[Official_title]) VALUES (1,'/misc/logo.png','/demo/list.html','官网幻灯片');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯01','演示','官网资讯01的摘要','官网资讯01的正文',1,1,2,'2026-02-01 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯02','演示','官网资讯02的摘要','官网资讯02的正文',1,1,2,'2026-02-02 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯03','演示','官网资讯03的摘要','官网资讯03的正文',1,1,2,'2026-02-03 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯04','演示','官网资讯04的摘要','官网资讯04的正文',1,1,2,'2026-02-04 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯05','演示','官网资讯05的摘要','官网资讯05的正文',1,1,2,'2026-02-05 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯06','演示','官网资讯06的摘要','官网资讯06的正文',1,1,2,'2026-02-06 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯07','演示','官网资讯07的摘要','官网资讯07的正文',1,1,2,'2026-02-07 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯08','演示','官网资讯08的摘要','官网资讯08的正文',1,1,2,'2026-02-08 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯09','演示','官网资讯09的摘要','官网资讯09的正文',1,1,2,'2026-02-09 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯10','演示','官网资讯10的摘要','官网资讯10的正文',1,1,2,'2026-02-10 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯11','演示','官网资讯11的摘要','官网资讯11的正文',1,1,2,'2026-02-11 09:00:00');
INSERT INTO [xy_offiicail_news] ([OfficalKey],[Title],[keywords],[description],[Html],[IsShow],[OfficalId],[GameId],[AddTime]) VALUES ('zixun','官网资讯12','演示','官网资讯12的摘要','官网资讯12的正文',1,1,2,'2026-02-12 09:00:00');
GO
INSERT INTO [xy_category] ([categoryName],[categoryClass],[categoryBase],[IsDelete],[Indexes],[IsGameCategory],[GameId]) VALUES ('游戏公告','kfnotice',0,0,2,1,2);
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告01','游戏公告01的正文','本站','2026-03-01 09:00:00','admin',0,'',0,1,2,1,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告02','游戏公告02的正文','本站','2026-03-02 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告03','游戏公告03的正文','本站','2026-03-03 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告04','游戏公告04的正文','本站','2026-03-04 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告05','游戏公告05的正文','本站','2026-03-05 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告06','游戏公告06的正文','本站','2026-03-06 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告07','游戏公告07的正文','本站','2026-03-07 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告08','游戏公告08的正文','本站','2026-03-08 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告09','游戏公告09的正文','本站','2026-03-09 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告10','游戏公告10的正文','本站','2026-03-10 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('游戏公告11','游戏公告11的正文','本站','2026-03-11 09:00:00','admin',0,'',0,1,2,0,'','');
INSERT INTO [xy_article] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[IsRecommend],[Keywords],[Description]) VALUES ('外链公告','外链公告正文','本站','2026-03-12 09:00:00','admin',0,'/vip.html',0,1,2,0,'','');
GO
INSERT INTO [houdong_game] ([Biaoti],[Biaotu],[Jianjie],[Jiantu],[Xingzhi],[Neirong],[Tuijian],[TimeSta],[TimeEnd],[kong1],[kong2],[Category]) VALUES ('长期签到活动','/misc/logo.png','每天签到送礼','/misc/logo.png','1','长期签到活动的内容','tui','2026-01-01 00:00:00','2026-01-01 00:00:00','','',0);
INSERT INTO [houdong_game] ([Biaoti],[Biaotu],[Jianjie],[Jiantu],[Xingzhi],[Neirong],[Tuijian],[TimeSta],[TimeEnd],[kong1],[kong2],[Category]) VALUES ('进行中冲级活动','/misc/logo.png','冲级送元宝','/misc/logo.png','0','进行中冲级活动的内容','','2026-01-01 00:00:00','2099-12-31 00:00:00','','',0);
INSERT INTO [houdong_game] ([Biaoti],[Biaotu],[Jianjie],[Jiantu],[Xingzhi],[Neirong],[Tuijian],[TimeSta],[TimeEnd],[kong1],[kong2],[Category]) VALUES ('已结束开服活动','/misc/logo.png','开服送礼','/misc/logo.png','0','已结束开服活动的内容','','2020-01-01 00:00:00','2020-12-31 00:00:00','','',0);
INSERT INTO [xy_nav] ([Name],[EName],[Url],[IsShow],[target]) VALUES ('活动导航','huodong','/huodong.html',1,0);
INSERT INTO [xy_slides] ([Url],[Url2],[Url3],[Href],[Href2],[Href3],[Width],[Height],[Alt],[Title],[Html],[Page],[sIndex]) VALUES ('/misc/logo.png','','','/huodong.html','','',1,1,'活动幻灯片','活动幻灯片','','huodong_sliders',0);
INSERT INTO [xy_slides] ([Url],[Url2],[Url3],[Href],[Href2],[Href3],[Width],[Height],[Alt],[Title],[Html],[Page],[sIndex]) VALUES ('/misc/logo.png','','','/vip.html','','',1,1,'VIP幻灯片','VIP幻灯片','','vip',0);
INSERT INTO [youxi_tequan] ([name],[vip1],[vip2],[vip3],[vip4],[vip5],[vip6],[vip7],[vip8],[vip9],[zt]) VALUES ('充值返利',1,2,3,4,5,6,7,8,9,1);
INSERT INTO [xy_links] ([Linkimg],[LinkName],[LinkHref],[LinkWindow]) VALUES ('','演示友情链接','http://127.0.0.1:8080/','_blank');
INSERT INTO [xy_gamecard] ([CName],[GameId],[ServerId],[VIP],[CanRepeat],[CInfo],[Chtml]) VALUES ('新手礼包',1,1,0,0,'新手礼包说明','');
GO
-- Accounts: the administrator is also a promoter, so registration can name "admin" as recommender
INSERT INTO [xy_SpreadUser] ([Spread_ID],[UserName],[SPro],[Sur_Money],[Cash_Money],[U_Card],[Phone],[QQ],[Email],[D_Bank],[D_Account],[D_UserName],[datetime],[SQ_Cash_Money]) VALUES ('1','admin',0,0,0,'','','','admin@localhost','','','admin','2026-01-01 10:00:00',0);
GO
-- Top-up: provider settings with test keys (tests/TopUpTests.cs signs with
-- them), the notify/return URLs of the site/api callback handlers, and a top-up test game "TopUpGame" with one server
-- and a port row holding the per-game provider keys (PayKey, Unid, Info2, Info5) that the callbacks read.
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_spread_people_pay','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_spread_people_pay_add','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('mall_spread_people_pay_min','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_spread_people_pay_min','0',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_zf10_sid','10086',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_zf10_key','test-zf18-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_zf10_returnURL','http://127.0.0.1:8080/api/zf18callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_zf10_callBackURL','http://127.0.0.1:8080/api/zf18callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_pay_key','test-junfutong-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_p1_usercode','20001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_p4_returnurl','http://127.0.0.1:8080/api/junfutong_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_p5_adviceurl','http://127.0.0.1:8080/api/junfutong_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_bank_url','https://junfutong.example/bank',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_card_url','https://junfutong.example/card',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('junfutong_alipay_url','https://junfutong.example/alipay',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('WuYi_Key','test-wuyi-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('WuYi_Name','30001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('WuYi_RetUrl','http://127.0.0.1:8080/api/wuyi_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('WuYi_backUrl','http://127.0.0.1:8080/api/wuyi_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_51wx_key','test-51wx-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_51wx_tid','30002',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_51wx_noticeurl','http://127.0.0.1:8080/api/zhifuka_51_back.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_51wx_backurl','http://127.0.0.1:8080/api/zhifuka_51_back.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('kd_pay_key','test-koudai-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('kd_pay_nid','30003',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('kd_url_tb','http://127.0.0.1:8080/api/koudai_callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('kd_url_yb','http://127.0.0.1:8080/api/koudai_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('szf_wx_mxid','30004',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('szf_wx_mxprivateKey','test-szf-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('szf_wx_returnUrl','http://127.0.0.1:8080/api/szf_weixin_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('gbs_seller_pid','30005',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('gbs_seller_key','test-gamebear-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('ku1818_key','test-ku1818-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('wft_sr_key','test-swiftpass-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('zu76_seller_pid','30006',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('zu76_seller_key','test-zu76-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('zu76_seller_note','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('zu76_seller_notify_url','http://127.0.0.1:8080/api/callback.ashx?gw=Dpglang',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('zu76_seller_posturl','https://zu76.example/pay',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_id','30007',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_TerminalID','30008',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_key','test-boof-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_callback','http://127.0.0.1:8080/api/callback.ashx?gw=BUPT&cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_callbacksyn','http://127.0.0.1:8080/api/callback.ashx?gw=BUPT&cb=asyn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('boof_seller_posturl','https://boof.example/pay',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('huipay_MsgSender','30009',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('huipay_md5_key','test-huipay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('epay_UserID','30010',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('epay_MerchantKey','test-epay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('epay_post_url_card','https://epay.example/card',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('epay_ReturnUrl_card','http://127.0.0.1:8080/api/callback.ashx?gw=ePay&cb=asyn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_partner','30011',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_key','test-alipay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_sign_type','MD5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_input_charset','utf-8',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_partner','30011',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_seller_email','seller@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_key','test-alipay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_sign_type','MD5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_gateway_new','https://alipay.example/gateway.do?',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_subject','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_body','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_input_charset','utf-8',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_notify_url','http://127.0.0.1:8080/api/callback.ashx?gw=Alipay&cb=asyn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('alipay_bank_return_url','http://127.0.0.1:8080/api/callback.ashx?gw=Alipay&cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('tenpay_key','test-tenpay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('tenpay_bargainor_id','30012',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('tenpay_return','http://127.0.0.1:8080/api/tenpay_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('tenpay_notify','http://127.0.0.1:8080/api/tenpay_callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('tenpay_seller_body','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_post_url','https://paypal.example/cgi-bin/webscr',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_webscr_url','http://127.0.0.1:9401/',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_business','seller@localhost',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_auth_token','test-paypal-token',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_notify_url','http://127.0.0.1:8080/api/paypal_callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('paypal_return','http://127.0.0.1:8080/api/paypal_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('curr_na_USD','0.15',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_partnerid','30013',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_pname','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_remark','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_posturl','https://jubao.example/apiv2/pay',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_callBackURL','http://127.0.0.1:8080/api/jubao_callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_jubao_returnURL','http://127.0.0.1:8080/api/jubao_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_appid','wx-test-appid',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_mch_id','30014',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_key','test-weixin-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_body','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_notify_url','http://127.0.0.1:8080/api/weixin_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('weixin_seller_posturl','http://127.0.0.1:9401/pay/unifiedorder',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('chinapay_MerId','808080000000001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('chinapay_post','https://chinapay.example/pay',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('chinapay_BgRetUrl','http://127.0.0.1:8080/api/yinlian_callback.ashx?cb=syn',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('chinapay_PageRetUrl','http://127.0.0.1:8080/api/yinlian_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('yeepay_card_merhant_id','30015',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('yeepay_card_merhant_key','test-yeepay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('yeepay_card_merhant_name','TopUp',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('yeepay_card_callback_url','http://127.0.0.1:8080/api/yeecard_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qm_call_url1','http://127.0.0.1:8080/api/quickmoney_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qm_call_url2','http://127.0.0.1:8080/api/quickmoney_callback.ashx',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_shenpay_key','test-shenpay-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_yeepay_key','test-yeepay-bank-key',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('pay_yeeepos_key','test-yeeepos-key',0);
INSERT INTO [xy_games] ([Name],[Type],[Live],[ShowGroup],[OnFream],[WebSite],[Bbs],[Currency],[BitMoney],[CreateTime],[JoinTime],[OnPay],[IsDelete],[Hot],[Disc],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10],[G_Index],[G_PlayStyle],[Index],[IsRecommend],[OthIndex],[OthIsRecommend],[PayPage],[Img11],[Img12],[Img13],[Img14],[Img15],[Img16],[Img17],[Img18],[Img19],[Img20]) VALUES ('TopUpGame','RPG',0,1,0,'','','gold',10,'2026-01-01 10:00:00','2026-01-01 10:00:00',1,0,0,'','','','','','','','','','','',0,'',0,0,0,0,'','','','','','','','','','','');
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('TopUpServer',(SELECT MAX([ID]) FROM [xy_games] WHERE [Name]='TopUpGame'),1,'1','1','2026-01-01 10:00:00','bgp','NORMAL',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
INSERT INTO [xy_ports] ([GameId],[Unid],[GameName],[GameNubmer],[GameUrl],[PayUrl],[GameKey],[PayKey],[UserUrl],[UserKey],[CardUrl],[CardKey],[Info1],[Info2],[Info3],[Info4],[Info5],[Info6],[Info7],[Info8],[Info9],[PortEngine]) VALUES ((SELECT MAX([ID]) FROM [xy_games] WHERE [Name]='TopUpGame'),'test-unid','TopUpGame','1','','https://operator.example/pay','','test-port-paykey','','','','','','test-port-info2','','','test-port-info5','','','','','休闲游戏_1.2');
GO
-- Agents and promoters: rows only the back office or a paid top-up makes.
-- An agent of the older centre /cpx/ (cpxagent / agent888) with its share row, bank row and two commission rows
-- (D_Money 50.00 in all), and two agent links: cpxlink13 (game 2, newest server, no landing page) and cpxland13
-- (game 1 server 1, whose landing page youxiurl/youxitankuang names). A level-1 promoter of the newer centre /cp/
-- (cpagent / promo888) with its share row (20%), bank row, one paid order of 100.00 with its commission row, and a
-- promoter link cplink13 (tg_youxilian, game 2, newest server). No code writes youxilian/tg_youxilian rows.
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'cpxagent','cpxagent','E8772025932D0FF97FD6B973768B40AA',2,0,'',0);
INSERT INTO [xy_user_fields] ([UserId],[AppendTime],[AppendAccount],[Sui],[AppendIp],[LastTime],[LastIp],[IdCard],[RealName],[Email],[Phone],[Mobile],[QQ],[YY],[MSN],[WebSite],[Birthday],[Address],[Job],[Gender],[district]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'2026-01-01 10:00:00','self','','127.0.0.1','2000-01-01 00:00:00','127.0.0.1','','','cpxagent@localhost','','','','','','','2000-01-01 00:00:00','','','男','0|0|0|0');
INSERT INTO [xy_score] ([uID],[score],[uVip],[string3],[string4],[string5]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),0,0,'','','');
INSERT INTO [xy_live] ([UserId],[Live],[Score]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),0,0);
INSERT INTO [xy_currency] ([UserId],[Currency],[LockCurrency],[CanCurrency]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),0,0,0);
INSERT INTO [xy_Recharge_Bl] ([UserID],[username],[Account],[fcbl],[datetime],[State]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxagent','cpxagent',10,'2026-01-01 10:00:00',0);
INSERT INTO [xy_SpreadUser] ([Spread_ID],[UserName],[SPro],[Sur_Money],[Cash_Money],[U_Card],[Phone],[QQ],[Email],[D_Bank],[D_Account],[D_UserName],[datetime],[SQ_Cash_Money]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxagent',10,0,0,'','','','','seed bank','6200000000000013','cpxagent','2026-01-01 10:00:00',0);
INSERT INTO [xy_Recharge] ([Spread_ID],[Userid],[R_Account],[R_Money],[GameID],[ServerID],[SPro],[D_Money],[DateTime],[GameName],[ServerName],[Dingdan]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxagent',300,1,1,10,30,'2026-01-02 10:00:00','demo','一区','CPX13A');
INSERT INTO [xy_Recharge] ([Spread_ID],[Userid],[R_Account],[R_Money],[GameID],[ServerID],[SPro],[D_Money],[DateTime],[GameName],[ServerName],[Dingdan]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxagent',200,1,1,10,20,'2026-01-03 10:00:00','demo','一区','CPX13B');
INSERT INTO [youxilian] ([youxi],[fu],[dizhi],[name],[sui]) VALUES ('2','-1','http://127.0.0.1:8080/c/cpxlink13.html',(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxlink13');
INSERT INTO [youxilian] ([youxi],[fu],[dizhi],[name],[sui]) VALUES ('1','1','http://127.0.0.1:8080/c/cpxland13.html',(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpxagent'),'cpxland13');
INSERT INTO [youxiurl] ([name],[dizhi],[url],[fu],[game]) VALUES ('cpx13landing','/misc/cpx/cpx.htm','/misc/cpx/','1','1');
INSERT INTO [youxitankuang] ([fu],[game],[chuangid],[xian]) VALUES ('1','1',(SELECT MAX([id]) FROM [youxiurl] WHERE [name]='cpx13landing'),'0');
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'cpagent','cpagent','B137AED661D9D2CD33CA2250DADB4342',2,0,'',0);
INSERT INTO [xy_user_fields] ([UserId],[AppendTime],[AppendAccount],[Sui],[AppendIp],[LastTime],[LastIp],[IdCard],[RealName],[Email],[Phone],[Mobile],[QQ],[YY],[MSN],[WebSite],[Birthday],[Address],[Job],[Gender],[district]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),'2026-01-01 10:00:00','self','','127.0.0.1','2000-01-01 00:00:00','127.0.0.1','','','cpagent@localhost','','','','','','','2000-01-01 00:00:00','','','男','0|0|0|0');
INSERT INTO [xy_score] ([uID],[score],[uVip],[string3],[string4],[string5]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),0,0,'','','');
INSERT INTO [xy_live] ([UserId],[Live],[Score]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),0,0);
INSERT INTO [xy_currency] ([UserId],[Currency],[LockCurrency],[CanCurrency]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),0,0,0);
INSERT INTO [tg_Recharge_Bl] ([JI],[UserID],[username],[Account],[fcbler],[fcbl],[datetime],[State]) VALUES (1,(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),'cpagent','cpagent',0,20,'2026-01-01 10:00:00',0);
INSERT INTO [tg_SpreadUser] ([Spread_ID],[UserName],[SPro],[Sur_Money],[Cash_Money],[U_Card],[Phone],[QQ],[Email],[D_Bank],[D_Account],[D_UserName],[datetime],[SQ_Cash_Money],[yiji_id]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),'cpagent',20,0,0,'','','','','seed bank','6200000000000113','cpagent','2026-01-01 10:00:00',0,'1');
INSERT INTO [xy_order] ([OrderId],[UserId],[PayMoney],[PayGameMoney],[CreateTime],[PayTime],[CreateIp],[PayIp],[PayResults],[OnPay],[Staus],[PayType],[GameResults],[gameid],[serverid],[PostUser],[CurrCode],[PayOrderId]) VALUES ('CP13A',(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),100,100,'2026-01-02 10:00:00','2026-01-02 10:01:00','127.0.0.1','127.0.0.1','已充值',1,'已发放','seed','seed',1,1,'cpagent','','CP13A');
INSERT INTO [tg_Recharge] ([DingDan],[Spread_ID],[Userid],[R_Account],[R_Money],[GameID],[ServerID],[SPro],[SProEr],[D_Money],[D_MoneyEr],[DateTime],[GameName],[ServerName]) VALUES ('CP13A',(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),'cpagent',100,1,1,20,0,20,0,'2026-01-02 10:00:00','demo','一区');
INSERT INTO [tg_youxilian] ([youxi],[fu],[dizhi],[name],[sui]) VALUES ('2','-1','http://127.0.0.1:8080/g/cplink13.html',(SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='cpagent'),'cplink13');
GO
-- Community (forum, support tickets, points mall, votes, mini-game hall): the setting a new
-- forum post reads (sysexp_ticp_max), the mini-game hall settings the play page reads (qt_site_*), a forum
-- moderator in the administrator group (bbsmod12 / mod12pass), a top board forum12 with a sub-board board12,
-- a mall category with a 5-point virtual gift (gift12) and a 99999-point prize (bigprize12), a mall notice,
-- a mini-game (minigame12) and hall slide, and a photo contest: one vote a day (vote_rules vnum 1), contestant player12.
GO
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sysexp_ticp_max','10',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_id','1001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_port','8000',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_base','http://127.0.0.1:8080/',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_referrer','http://127.0.0.1:8080/xxyx.html',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_recharge','http://127.0.0.1:8080/pay.html',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_exc','http://127.0.0.1:8080/shop/index.html',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('qt_site_key','',0);
GO
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'bbsmod12','bbsmod12','06C88C5316E945EB6C90B33A0A87F300',1,0,'',0);
INSERT INTO [xy_user_fields] ([UserId],[AppendTime],[AppendAccount],[Sui],[AppendIp],[LastTime],[LastIp],[IdCard],[RealName],[Email],[Phone],[Mobile],[QQ],[YY],[MSN],[WebSite],[Birthday],[Address],[Job],[Gender],[district]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='bbsmod12'),'2026-01-01 10:00:00','self','','127.0.0.1','2000-01-01 00:00:00','127.0.0.1','','','bbsmod12@localhost','','','','','','','2000-01-01 00:00:00','','','男','0|0|0|0');
INSERT INTO [xy_score] ([uID],[score],[uVip],[string3],[string4],[string5]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='bbsmod12'),0,0,'','','');
INSERT INTO [xy_live] ([UserId],[Live],[Score]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='bbsmod12'),0,0);
INSERT INTO [xy_currency] ([UserId],[Currency],[LockCurrency],[CanCurrency]) VALUES ((SELECT MAX([ID]) FROM [xy_users] WHERE [Account]='bbsmod12'),0,0,0);
GO
INSERT INTO [bbs_bk] ([Gameid],[bkname],[IsDelete],[img],[Jibie]) VALUES ('12','forum12',0,'/misc/logo.png',1);
INSERT INTO [bbs_bk] ([Gameid],[bkname],[IsDelete],[img],[Jibie]) VALUES ((SELECT MAX([ID]) FROM [bbs_bk] WHERE [bkname]='forum12'),'board12',0,'',2);
GO
INSERT INTO [xy_pCategory] ([pCategoryName],[ParentID],[addTime],[introduce],[isdelete],[about1],[about2]) VALUES ('mall12cat',0,'2026-01-01 10:00:00','mall category',0,'','');
INSERT INTO [xy_product] ([pName],[pWorth],[pSellNumber],[pNumber],[pVipNeed],[pIsRecommend],[pIsVirtual],[pIsAutomatically],[pIsDiscount],[pDiscount],[pUpTime],[pUnderTime],[pIntroduce],[isdelete],[pClass],[imgurl1],[imgurl2],[imgurl3],[imgurl4],[imgurl5],[imgurl6],[imgurl7],[imgurl8],[imgurl9],[imgurl10],[disprice],[index],[what]) VALUES ('gift12',5,0,100000,'0,1,2,3,4,5,6,7,8,9','是','是','是','否',1,'2020-01-01 00:00:00','2099-12-31 00:00:00','a 5-point virtual gift',0,(SELECT MAX([ID]) FROM [xy_pCategory] WHERE [pCategoryName]='mall12cat'),'/misc/logo.png','','','','','','','','','',5,1,'');
INSERT INTO [xy_product] ([pName],[pWorth],[pSellNumber],[pNumber],[pVipNeed],[pIsRecommend],[pIsVirtual],[pIsAutomatically],[pIsDiscount],[pDiscount],[pUpTime],[pUnderTime],[pIntroduce],[isdelete],[pClass],[imgurl1],[imgurl2],[imgurl3],[imgurl4],[imgurl5],[imgurl6],[imgurl7],[imgurl8],[imgurl9],[imgurl10],[disprice],[index],[what]) VALUES ('bigprize12',99999,0,10,'0,1,2,3,4,5,6,7,8,9','是','是','是','否',1,'2020-01-01 00:00:00','2099-12-31 00:00:00','a 99999-point prize',0,(SELECT MAX([ID]) FROM [xy_pCategory] WHERE [pCategoryName]='mall12cat'),'/misc/logo.png','','','','','','','','','',99999,2,'');
INSERT INTO [xy_ShopArticle] ([Title],[Html],[Source],[AddTime],[Author],[Comments],[ToUrl],[IsDelete],[IsShow],[Category],[Image]) VALUES ('mallnotice12','points mall notice','本站','2026-01-01 10:00:00','admin',0,'',0,1,1,'');
GO
INSERT INTO [xy_QT_Game] ([qtCode],[qtName],[qtImage],[qtJianjie],[qtMName],[qtBitlv]) VALUES ('','minigame12','/misc/logo.png','mini game','金豆',10000);
INSERT INTO [xy_QT_slider] ([qTitle],[qAlt],[qHref],[qImg]) VALUES ('hallslide12','hallslide12','/xxyx/doc.html','/misc/logo.png');
GO
INSERT INTO [vote_rules] ([v1],[v2],[v3],[v4],[v5],[v6],[v7],[v8],[v9],[v0],[vnum]) VALUES (0,0,0,0,0,0,0,0,0,0,1);
INSERT INTO [vote_user] ([UId],[Account],[Name],[Votes],[img],[langue]) VALUES (0,'player12','player12',0,'/misc/logo.png','zh');
INSERT INTO [vote_photos] ([Account],[Name],[Time],[ImgUrl]) VALUES ('player12','player12','2026-01-01 10:00:00','/misc/logo.png');
INSERT INTO [vote_slides] ([Alt],[Title],[Href],[Url]) VALUES ('voteslide12','voteslide12','/votes/index_votes.html','/misc/logo.png');
GO
-- Portal pages: a mixed-server partner (cf_merchants ID 1, mark "mix") with its pages for
-- games 1 and 2, and one of its players (account mix_player) whom /service.html and /demo.html send there.
GO
INSERT INTO [cf_merchants] ([mName],[mNumber],[mMark],[mDomain],[mHome],[mAccount],[mPassword],[mAddtime],[mServerIp],[mAddUser],[IsDelete]) VALUES ('混服演示','M001','mix','partner.example','http://partner.example/','mix','mix','2026-01-01 10:00:00','127.0.0.1','admin',0);
INSERT INTO [cf_gamelink] ([uid],[gameid],[pErrorPage],[pPayPage],[pLoginpage],[pBbsPage],[pServicePage],[pClientDownload],[pGiftPage],[pServerPage],[pAnnounPage],[pCallBackPage],[pCallBackSynPage],[pFavoritesPage],[pFCMPage],[sPayType],[WebSite]) VALUES (1,1,'','','','','http://partner.example/service-1','','','','','','','','','','http://partner.example/game-1');
INSERT INTO [cf_gamelink] ([uid],[gameid],[pErrorPage],[pPayPage],[pLoginpage],[pBbsPage],[pServicePage],[pClientDownload],[pGiftPage],[pServerPage],[pAnnounPage],[pCallBackPage],[pCallBackSynPage],[pFavoritesPage],[pFCMPage],[sPayType],[WebSite]) VALUES (1,2,'','','','','http://partner.example/service-2','','','','','','','','','','http://partner.example/game-2');
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'mix_player','mix_player','7FEF6171469E80D32C0559F88B377245',2,0,'',0);
GO
-- Play: a server of game 2 that opens in the future (WILLSTART): members below VIP1 wait, admins enter.
GO
INSERT INTO [cynelios] ([Name],[GameId],[ShowGroup],[ServerNumber],[ServerNumber2],[StartDate],[Circuit],[State],[OnPay],[IsDelete],[CreateDate],[Img1],[Img2],[Img3],[Img4],[Img5],[Img6],[Img7],[Img8],[Img9],[Img10]) VALUES ('演示预告区',2,1,'99','99','2099-01-01 10:00:00','电信','WILLSTART',1,0,'2026-01-01 10:00:00','','','','','','','','','','');
GO
-- Play: an administrator of its own (ID 7, pages_admin / admin888) for the play tests, apart from "admin",
-- which other tests lock out with wrong passwords; with the rows registration makes.
GO
INSERT INTO [xy_users] ([isdelete],[Account],[Name],[Password],[Group],[State],[TestAccount],[IsBind]) VALUES (0,'pages_admin','pages_admin','7FEF6171469E80D32C0559F88B377245',1,0,'',0);
INSERT INTO [xy_user_fields] ([UserId],[AppendTime],[AppendAccount],[Sui],[AppendIp],[LastTime],[LastIp],[IdCard],[RealName],[Email],[Phone],[Mobile],[QQ],[YY],[MSN],[WebSite],[Birthday],[Address],[Job],[Gender],[district]) VALUES (7,'2026-01-01 10:00:00','self','','127.0.0.1','2000-01-01 00:00:00','127.0.0.1','','','pages_admin@localhost','','','','','','','2000-01-01 00:00:00','','','男','0|0|0|0');
INSERT INTO [xy_score] ([uID],[score],[uVip],[string3],[string4],[string5]) VALUES (7,0,0,'','','');
INSERT INTO [xy_live] ([UserId],[Live],[Score]) VALUES (7,0,0);
GO
-- Accounts: the SMS gateway settings that 002 Control/SMS.cs reads (SendVCode posts codes to sms_sp2_posturl,
-- SendMessage to sms_sp_posturl), pointed at the SMS sink (stubs/Sms, 127.0.0.1:9400).
GO
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_number','sp0001',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_password1','k1',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_password2','k2',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_posturl','http://127.0.0.1:9400/sms',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp2_posturl','http://127.0.0.1:9400/vcode',0);
GO
-- Accounts, phone validation: what SMS.SendValidationCode (site/api/sendvalidationcode.ashx) reads: codes a member may
-- ask for a day (sms_sp_max_count for type phonevalidation, ...2 for phonevalidation_ag, ...3 for phonevalidation_ag2)
-- and the texts sent, where $code stands for the code.
GO
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_max_count','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_max_count2','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_sp_max_count3','5',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_vcode_count_1','Code to bind your phone: $code',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_vcode_count_2','Code to check your bound phone: $code',0);
INSERT INTO [xy_configuration] ([Key],[Value],[isdelete]) VALUES ('sms_vcode_count_3','Code to bind your new phone: $code',0);
GO
