/*
 * Like EventHandler, but returns a Task that callers can await.
 */
using System;
using System.Threading.Tasks;

namespace NorbeVio.Core.ViewModels
{
	public delegate Task AsyncEventHandler(object sender, EventArgs args);
}
