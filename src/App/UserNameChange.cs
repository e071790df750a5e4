/*
 * Sends a new user name to the server and, only when IsError returns false, copies it into
 * GameState.user so the local name matches; on error the old name is kept.
 */
using Net;
using Net.User;
using Net.Payment;

using Net.Character;

using Net.Config;

namespace App
{
	/// <summary>
	/// Settingsの変化前チェック
	/// </summary>
	

	public class UserNameChange
	:ApiRequestBase
	{

        /// <summary>
        /// Sent as given; no trimming or length check is done here.
        /// </summary>
        string m_user_name;

        public UserNameChange ( string user_name )
        {
            this.m_user_name = user_name;
		}

		public override void Request ()
		{
			
            Net.User.UserName call = new Net.User.UserName();
            

            Net.User.UserNameResponseDto response_dto = call.ApiRequest(this.m_user_name);

			if (response_dto == null)
			{
				response_dto = new Net.User.UserNameResponseDto ();
			}
			
			this.resultCode=response_dto.resultCode;
			
			if (this.IsError ())
			{
				//	エラー
			}else{
                GameState.user.user.name = this.m_user_name;
			}
		}
	}


}
