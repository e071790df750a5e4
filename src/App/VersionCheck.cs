/*
 * Asks the server which server setting the client should use. On success it stores the returned
 * server value in Share.ProductType and then calls ApiRequestBase.ConfigureServer(true), in that
 * order. On error neither is changed.
 */
using Net;
using Net.User;
using Net.Payment;

using Net.Character;
using Net.Master;

using Engine;

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

/// <summary>
/// Api
/// </summary>

namespace App
{
	public class VersionCheck
	:ApiRequestBase
	{

        public VersionCheck()
        {
        }


        public override void Request()
        {
            Net.Config.VersionToServer call = new Net.Config.VersionToServer();

            Net.Config.VersionToServerResponseDto response_dto = call.ApiRequest();


            if (response_dto == null)
            {
                response_dto = new Net.Config.VersionToServerResponseDto();
            }

            this.resultCode = response_dto.resultCode;

            if (this.IsError())
            {
                //	error !
            }
            else
            {
                Share.ProductType = response_dto.server;
                ApiRequestBase.ConfigureServer(true);
            }
        }

	}
}
