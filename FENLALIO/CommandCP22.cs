namespace FENLALIO
{
	/// <summary>
	/// Shared constructors for CP22 commands; this GetCommand writes nothing and returns a length
	/// of 0.
	/// </summary>
	public class CommandCP22 : CommandSYLAVIO
	{
		// make the class
		public CommandCP22(MasterGroup mg) : base(mg)
		{ }
		public CommandCP22(Group gp) : base(gp)
		{ }
		public CommandCP22(Location loc) : base(loc)
		{ }
		public CommandCP22(Group gp, Location loc) : base(gp, loc)
		{ }
		public CommandCP22(int mg, int gp, int loc) : base(mg, gp, loc)
		{ }
		public CommandCP22()
		{ }
		//! I always overide these in child classes are not all of them abstract and truly virtual
		public override int GetCommand(byte[] tc)
		{ return 0; }
	}
}
