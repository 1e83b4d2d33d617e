/*
 * Int-backed PriceType. Cash is 0 and Action is 1, the same numbering as ItemType.
 */
using System;
using System.Security.Cryptography;
using PriveLio;

namespace PriveLio
{
	public enum PriceType : int
	{
		Cash = 0,
		Action = 1
	}
}
