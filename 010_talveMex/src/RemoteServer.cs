/*
 * Supplies shared remoting proxies for the user-management and passport services. Each property
 * reads its URL from AppSettings on every access. It creates the proxy with Activator.GetObject on
 * first use and keeps it in a static field for later calls.
 */
using System;
using System.Configuration;
using System.Net.Sockets;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using Hall.Interface;

namespace talveMex
{
  class RemoteServer
  {

      //应用服务器远程对象地址

      private static string _UserManagerUrl;

      /// <summary>
      /// This cached proxy is shared by all requests. Once it is set, a later URL change in
      /// configuration does not replace it.
      /// </summary>
      private static Hall.Interface.IUserManage _UserManagerSrv;

      private static string _PassportUrl;

      private static Hall.Interface.IPassport _PassportSrv;

      /// <summary>

      /// 应用服务器远程对象

      /// </summary>

      public static Hall.Interface.IUserManage UserManageSrv
      {
          get
          {
              // A missing key throws on every access, even after the proxy has been cached.
              if (ConfigurationManager.AppSettings["UserManagerUrl"] != null)
              {
                  _UserManagerUrl = ConfigurationManager.AppSettings["UserManagerUrl"];
              }
              else
              {
                  throw new ApplicationException("应用服务器地址没有配置,请配置UserManagerSrv项");
              }
              if (_UserManagerSrv == null)
              {
                  // GetObject builds a proxy without contacting the server, so an unreachable
                  // address only shows up when a method is called.
                  _UserManagerSrv = (Hall.Interface.IUserManage)Activator.GetObject(typeof(Hall.Interface.IUserManage), _UserManagerUrl);
              }
              if (_UserManagerSrv == null)
              {
                  throw new ApplicationException("无法创建应用服务器对象");
              }
              return _UserManagerSrv;
          }
      }

      /// <summary>

      /// 通行证服务器远程对象

      /// </summary>

      public static Hall.Interface.IPassport PassportSrv
      {
          get
          {
              if (ConfigurationManager.AppSettings["PassportSrvUrl"] != null)
              {
                  _PassportUrl = ConfigurationManager.AppSettings["PassportSrvUrl"];
              }
              else
              {
                  throw new ApplicationException("应用服务器地址没有配置,请配置PassportSrv项");
              }
              if (_PassportSrv == null)
              {
                  // Same lazy creation as UserManageSrv, with its own configuration key and cache
                  // field.
                  _PassportSrv = (Hall.Interface.IPassport)Activator.GetObject(typeof(Hall.Interface.IPassport), _PassportUrl);
              }
              if (_PassportSrv == null)
              {
                  throw new ApplicationException("无法创建应用服务器对象");
              }
              return _PassportSrv;
          }
      }
  }
}
