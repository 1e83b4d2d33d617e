/*
 * The shop catalogue, carried by Platform.Info and reached as Context.UncleBill.
 */
using UnityEngine;

namespace PriveLio
{
	public class UncleBillContext : MonoBehaviour
	{
	}
}
