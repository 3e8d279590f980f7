-- The game's Lua side. UpdateMain calls Game.OnInitOK once the launch step is done.
Game = {}

function Game.OnInitOK()
	local p = AStarPoint.New(3, 4)
	print("Game.OnInitOK: Lua is running; AStarPoint.New(3, 4) has mPositionX " .. p.mPositionX .. ", mPositionY " .. p.mPositionY)
end
