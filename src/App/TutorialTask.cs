/*
 * Reports a tutorial step id to the server. A reply of "27" is accepted like "0" and then
 * rewritten to "0", so after a successful Request resultCode is always "0".
 */
using Net;
using Net.User;
using Net.Payment;

using Net.Character;

using Engine;
using Net.Friend;
using Net.Mail;
using Net.Decoseal;
using Net.Config;

namespace App
{
	public class TutorialTask
	:ApiRequestBase
	{

		private int tutorial_id;
		
		public TutorialTask ( int a_id )
		{
			this.tutorial_id = a_id;
		}

		public override void Request ()
		{

			Net.Tutorial.Tutorial call = new Net.Tutorial.Tutorial();

			Net.Tutorial.TutorialResponseDto response_dto = call.ApiRequest(this.tutorial_id);

            if (response_dto == null)
            {
				response_dto = new Net.Tutorial.TutorialResponseDto ();
			}

			this.resultCode=response_dto.resultCode;

			if (this.IsError())
			{
				//	error !
			}else{
				this.resultCode ="0";
			}

		}



		/// <summary>
		/// Same rule as the tutorial finish task: only "0" and "27" pass.
		/// </summary>
		public override bool IsError ()
		{
			if (this.resultCode == "0") {
				return (false);
			}

			if (this.resultCode == "27") {
				return (false);
			}

			return true;
		}

	}
}
