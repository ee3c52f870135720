/// <summary>
/// Editor tool identifiers numbered implicitly from None at 0, in declaration order, so inserting
/// or moving a member renumbers all later ones. They cover shapes, lines, erase, undo, move,
/// carets, ladder, design categories and platforms.
/// </summary>
public enum toolId
{
	None,
	
	X,
	Backslash,
	Slashes,
	Slash,

	Plus,
	DoublePipe,
	Dash,
	DashBox,
	Square,
	Equal,
	EqualBox,
	EqualPipe,
	Pipe,
	PipeBox,

	Line,

	XOutlined,

	/// <summary>
	/// LineNone through LineSplitVertical take the values 17 to 31.
	/// </summary>
	LineNone,
	LineTop,
	LineRight,
	LineBottom,
	LineLeft,

	LineOpenTop,
	LineOpenRight,
	LineOpenBottom,
	LineOpenLeft,

	LineCornerTopRight,
	LineCornerBottomRight,
	LineCornerBottomLeft,
	LineCornerTopLeft,
	LineSplitHorizontal,
	LineSplitVertical,


	Erase,
	EraseAll,
	EraseInside,
	
	Undo,
	Redo,
	
	Move,
	MoveUp,
	MoveRight,
	MoveDown,
	MoveLeft,
	
	CaretBox,
	CaretUpBox,
	CaretRightBox,
	CaretDownBox,
	CaretLeftBox,
	DoubleCaret,
	DoubleCaretLeft,
	DoubleCaretRight,
	
	PlusBox,
	DoublePipeBox,
	QuadSquare,
	DoubleSquare,
	EqualPipeBox,
	
	Ladder,
	
	DesignIP,
	DesignBackground,
	DesignTerrain,
	DesignHazards,
	DesignCollectibles,
	DesignObjectives,
	DesignMusic,
	DesignHero,
	DesignEnemies,
	DesignPortals,
	DesignPowerUps,
	Platform,
	PlatformSpiked
}
