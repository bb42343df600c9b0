using UnityEngine;

/// <summary>
/// One formation button of the formation panel; its click is wired to TeamFormation.changeFormation(formationId).
/// </summary>
public class FormationItem : MonoBehaviour
{
    public int formationId;
}
