using System;
using Mediachase.Commerce.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Mediachase.Commerce.Orders
{
	/// <summary>
	/// Represents collection of payments 
	/// </summary>
	[Serializable]
	public class PaymentCollection : MetaStorageCollectionBase<Payment>
	{
		private OrderForm _Parent;

		/// <summary>
		/// Gets the form that payments are regarded to.
		/// </summary>
		/// <returns>An object deriving from OrderForm,</returns>
		[JsonIgnore, System.Text.Json.Serialization.JsonIgnore]
		public OrderForm Parent => _Parent;

		/// <summary>
		/// Initializes a new instance of the <see cref="PaymentCollection"/> class.
		/// </summary>
		/// <param name="parent">The parent. <see cref="OrderForm"/></param>
		public PaymentCollection(OrderForm parent)
		{
			_Parent = parent;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PaymentCollection"/> class.
		/// </summary>
		public PaymentCollection()
		{
		}

		/// <summary>
		/// Adds the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public override int Add(Payment value)
		{
			// Sets the payment's parent to the form given at construction or by SetParent; with the
			// parameterless constructor this is null until SetParent is called.
			value.SetParent(_Parent);
			return base.Add(value);
		}

		/// <summary>
		/// Sets the parent.
		/// </summary>
		/// <param name="form">The form.</param>
		internal void SetParent(OrderForm form)
		{
			// Re-points the payments already held and records the form for later adds.
			_Parent = form;
			foreach (Payment payment in this)
			{
				payment.SetParent(form);
			}
		}

		/// <summary>
		/// Adds the new.
		/// </summary>
		/// <returns></returns>
		public Payment AddNew(System.Type paymentType)
		{
			// paymentType must derive from Payment and have a public parameterless constructor,
			// otherwise this throws.
			Payment payment = (Payment)Activator.CreateInstance(paymentType);
			Add(payment);
			// Needs a parent form, from construction or SetParent, otherwise Parent is null here.
			Parent.ResetPayments();

			return payment;
		}
	}

	/// <summary>
	/// Override the default contract serialization and use default object contracts
	/// This is to serialize classes as owner child instead of reference, this happens when
	/// class implemted ISerializable
	/// </summary>
	class PaymentContractResolver : DefaultContractResolver
	{
		public override JsonContract ResolveContract(Type type)
		{
			var contract = base.ResolveContract(type);

			if (contract is JsonISerializableContract)
			{
				// ISerializable types get a plain object contract, so their properties are read
				// and written as nested JSON members instead of through the ISerializable path.
				return CreateObjectContract(type);
			}
			return contract;
		}
	}
}
