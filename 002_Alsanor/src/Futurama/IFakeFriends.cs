/*
 * Holds one readable and writable Progress value named worldLevelProgress.
 */
namespace Alsanor.Futurama
{
	public interface IFakeFriends
	{
		Progress worldLevelProgress{ get; set; } 
	}
}
