/*
 * A track identified only by its name, in the VELBEVEX data models.
 */
namespace VELBEVEX.DataModels
{
	public class TrackData
	{
		public string Name { get; set; }
	}
}
