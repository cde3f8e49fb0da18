/*
 * Empty KBEngine Entity subclass whose constructor only calls the base constructor.
 */
using KBEngine;
using LitJson;

namespace KBEngine
{
  	public class GameObject : Entity
	{
		public GameObject() : base()
		{
		
		}
	}
}
