using UnityEngine;

/// <summary>
/// The base values of the pet chosen on the team screen: level (of its maximum), experience, and
/// the HP, attack, recovery, speed and defense it fights with (bonus points included). No pet
/// (an empty team) shows zeros. A component of the team screen's prefab.
/// </summary>
public class TALVENOEquipBaseInfo : MonoBehaviour
{
    Pet _pet;
    int _level;
    int _maxLevel;
    int _currentExp;
    int _currentMaxExp;
    int _hp;
    int _attack;
    int _recover;
    int _speed;
    int _defense;

    public Pet pet
    {
        get { return _pet; }
    }

    public int level
    {
        get { return _level; }
    }

    public int maxLevel
    {
        get { return _maxLevel; }
    }

    public int currentExp
    {
        get { return _currentExp; }
    }

    public int currentMaxExp
    {
        get { return _currentMaxExp; }
    }

    public int hp
    {
        get { return _hp; }
    }

    public int attack
    {
        get { return _attack; }
    }

    public int recover
    {
        get { return _recover; }
    }

    public int speed
    {
        get { return _speed; }
    }

    public int defense
    {
        get { return _defense; }
    }

    public void FreshUIWithPet(Pet apet)
    {
        _pet = apet;
        if (apet == null)
        {
            _level = _maxLevel = _currentExp = _currentMaxExp = 0;
            _hp = _attack = _recover = _speed = _defense = 0;
            return;
        }
        _level = apet.level;
        _maxLevel = apet.maxLevel;
        _currentExp = apet.currentExp;
        _currentMaxExp = apet.currentMaxExp;
        _hp = apet.getHp();
        _attack = apet.getAttack();
        _recover = apet.getRecover();
        _speed = apet.getSpeed();
        _defense = apet.getDefense();
    }
}
