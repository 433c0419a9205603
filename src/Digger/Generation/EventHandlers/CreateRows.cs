/*
 * When a cell view that has not been created yet is needed, asks the view generator to generate
 * from the next row. For example, a request at row 40 passes 41.
 */
using Digger.Events;

namespace Digger.Generation.EventHandlers
{
	public class CreateRows : IEventHandler<UncreatedCellViewRequired>
	{
		private readonly GroundViewGenerator _groundViewGenerator;

		public CreateRows(GroundViewGenerator groundViewGenerator)
		{
			_groundViewGenerator = groundViewGenerator;
		}

		public void Handle(UncreatedCellViewRequired eventMessage)
		{
			_groundViewGenerator.Generate(eventMessage.Coords.Row + 1);
		}
	}
}
