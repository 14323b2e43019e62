using UnityEngine;

public partial class BuildingDB2
{
    
}
