// Stand-in for the maker's Android billing plugin (Cross.Android.BillingController): a purchase
// asks the store stand-in, which answers unpaid (Failure then Finally); only a test may make it
// answer paid (Success then Finally) through the internal BillingStore.AnswerPaid.
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Cross.Android
{
	public enum BillingProductId
	{
		diamond1, diamond2, diamond3, diamond4, diamond5, diamond6,
		lifepoint, stageunlock, continueticket, eventcontinueticket, itempack, cat22,
		poker_point1, poker_point2, poker_point3, poker_point4,
	}

	/// <summary>The store: no payment can be made here, so it answers unpaid unless a test says
	/// otherwise.</summary>
	internal static class BillingStore
	{
		internal static bool AnswerPaid;

		/// <summary>Asks for the product; true when it has been paid for.</summary>
		internal static bool Purchase(BillingProductId productId)
		{
			Debug.Log("[billing] store: " + productId + (AnswerPaid ? " paid" : " not paid"));
			return AnswerPaid;
		}
	}

	public class BillingController : UnityEngine.MonoBehaviour
	{
		protected int? int01, int02, int03, int04;

		[UnityEngine.SerializeField]
		protected BillingProductId billingProductId;

		string userId;

		protected void Initialize(string userId)
		{
			this.userId = userId;
		}

		void OnClick()
		{
			OnClickExecute();
		}

		/// <summary>The purchase of billingProductId.</summary>
		protected virtual void OnClickExecute()
		{
			Debug.Log("[billing] purchase " + billingProductId + " user=" + userId
				+ " int01=" + int01 + " int02=" + int02 + " int03=" + int03 + " int04=" + int04);
			bool paid = BillingStore.Purchase(billingProductId);
			var jo = new JsonOperation("{\"product_id\":\"" + billingProductId + "\",\"paid\":" + (paid ? "true" : "false") + "}");
			if (paid)
			{
				Success(jo);
			}
			else
			{
				Failure(jo);
			}
			Finally(jo);
		}

		public virtual void Success(JsonOperation jo) { }
		public virtual void Failure(JsonOperation jo) { }
		public virtual void Finally(JsonOperation jo) { }
	}
}
