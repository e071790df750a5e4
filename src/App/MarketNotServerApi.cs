/*
 * Runs a ticket purchase and then removes a matching item locally. TicketPurchaseFlow connects a
 * TicketPurchase first and returns its result code if it reports an error; otherwise it connects a
 * TicketGrant for the same id and sets "0".
 */
using Net;
using Net.User;
using Net.Payment;

using Net.Character;


using Engine;

namespace App
{
	/// <summary>
	/// Tickets
	/// </summary>

	public class TicketPurchaseFlow
	:ApiRequestBase
	{
		
		private int TicketID = -1;		// 5=Ticket 7=key 8

		public TicketPurchaseFlow ( int TicketID )
		{
            this.TicketID = TicketID;

		}
		
		public override void Request ()
		{
			TicketPurchase TSV = new TicketPurchase (TicketID);
				
			TSV.Connect ();


			if (TSV.IsError ()) {
				this.resultCode = TSV.GetResultCode();
				return;
			}

			TicketGrant grant = new TicketGrant (TicketID);
			grant.Connect ();
			if (TSV.IsError ()) {
				this.resultCode = TSV.GetResultCode();
				return;
			}

			this.resultCode = "0";
		}
	}


    public class TicketGrant
	:ApiRequestBase
	{
		
		private int TicketID = -1;		// 5=Ticket 7=key 8
		
        public TicketGrant ( int TicketID )
        {
            this.TicketID = TicketID;
        }

        /// <summary>
        /// Waits one second, then asks GameState to remove the first held item whose type equals
        /// the ticket id; only ids 5, 7 and 8 trigger a removal.
        /// </summary>
        public override void Request ()
        {
            Utility.Sleep(1000);
            if (this.TicketID == 5)
            {
                GameState.RemoveFirstItemOfType(5);
            }
            if (this.TicketID == 7)
            {
                GameState.RemoveFirstItemOfType(7);
            }
            if (this.TicketID == 8)
            {
                GameState.RemoveFirstItemOfType(8);
            }

			//  KeyId=7, TicketId=8, Ticket=5
			
			
			this.resultCode = "0";
		}
	}
}
