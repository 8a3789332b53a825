/*
 * Routes a generic Create call to the IFactoryMethod<T> the concrete factory implements, and
 * throws NotImplementedException when it implements none for T; IsProduct reports that support.
 */
using System;

namespace Mediachase.Commerce.Customers.Common
{
	public abstract class AbstractFactory : IAbstractFactory
	{
		public T Create<T>(object obj)
		{
			if (this is IFactoryMethod<T>)
			{
				IFactoryMethod<T> method = this as IFactoryMethod<T>;
				if (method != null)
					return method.Create(obj);
			}

			throw new NotImplementedException(string.Format("Factory method for type {0} not implemented.", typeof(T)));
		}

		public bool IsProduct<T>()
		{
			return (this is IFactoryMethod<T>);
		}
	}
}
