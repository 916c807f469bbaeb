/*
 * Keeps up to a capped number of characters alive, spawning prefabs from an ordered list each
 * frame until the list is used up. Starting and spawned characters share a fixed ten-slot array; a
 * destroyed object reads as null, freeing its slot, so CharacterCount drives both spawning and
 * Complete. Stop ends spawning and destroys every tracked character.
 */
using UnityEngine;

public class Reinforcements : MonoBehaviour
{
    private enum eSpawnType { FarthestFromPlayer, Random }

    [System.Serializable]
    public class SpawnCharacter
    {
        public GameObject CharacterPrefab;
        /// <summary>
        /// Not serialized, so it starts at zero each run and counts how many of this entry have
        /// spawned.
        /// </summary>
        [System.NonSerialized]
        public int CurrentCount;
        public int SpawnCount = 1;
    }

    [SerializeField]
    private Transform[] _spawnPositions;

    [SerializeField]
    private eSpawnType _spawnType;

    [SerializeField]
    private SpawnCharacter[] _spawnCharacters;

    [SerializeField]
    [Range(0, 10)]
    private int _maxCharactersAlive = 1;

    [SerializeField]
    private GameObject[] _startingCharacters;

    [SerializeField]
    private bool _infiniteSpawn;

    /// <summary>
    /// Ten slots match the top of _maxCharactersAlive's range; a character added when every slot is
    /// full is not tracked.
    /// </summary>
    private GameObject[] _characters = new GameObject[10];
    /// <summary>
    /// Index of the entry being spawned; reaching the array length means spawning is finished.
    /// </summary>
    private int _spawnCharacterIndex;

    private void Start()
    {
        for(int i = 0; i < _startingCharacters.Length; i++)
        {
            AddCharacter(_startingCharacters[i]);
        }
    }

    private void Update()
    {
        // Loops within one frame, so several characters can appear at once until the alive cap is
        // reached.
        while(CanSpawn())
        {
            Transform spawnTransform = GetSpawnTransform();
            GameObject character = Instantiate(_spawnCharacters[_spawnCharacterIndex].CharacterPrefab, spawnTransform.position, spawnTransform.rotation);
            AddCharacter(character);

            // With infinite spawn the index never advances, so the first entry keeps spawning and
            // Complete never returns true.
            if(!_infiniteSpawn)
            {
                _spawnCharacters[_spawnCharacterIndex].CurrentCount++;

                // Example: with SpawnCount 3, the third spawn of this entry moves the index to the
                // next one.
                if (_spawnCharacters[_spawnCharacterIndex].CurrentCount == _spawnCharacters[_spawnCharacterIndex].SpawnCount)
                {
                    _spawnCharacterIndex++;
                }
            }
        }
    }

    // Tell manager if reinforcements finished spawning all enemies and theyre all dead
    public bool Complete()
    {
        if(_spawnCharacterIndex >= _spawnCharacters.Length && CharacterCount() == 0)
            return true;

        return false;
    }

    public void Stop()
    {
        // Setting the index to the length makes CanSpawn refuse and lets Complete succeed once the
        // destroyed characters are gone.
        _spawnCharacterIndex = _spawnCharacters.Length;
        for(int i = 0; i < _characters.Length; i++)
        {
            if(_characters[i])
                Destroy(_characters[i]);
        }
    }

    private bool CanSpawn()
    {
        if (_spawnCharacterIndex >= _spawnCharacters.Length)
            return false;

        if (CharacterCount() >= _maxCharactersAlive)
            return false;

        return true;
    }

    private Transform GetSpawnTransform()
    {
        // Used when no spawn position is open.
        Transform outTransform = transform; // by default set them to the reinforcements position

        // find the positon that is furthest from the player
        if (_spawnType == eSpawnType.FarthestFromPlayer)
        {
            // Any open position is at least 0.6 from the player, so it beats this starting value;
            // ties keep the earlier position.
            float distance = 0f;
            for (int i = 0; i < _spawnPositions.Length; i++)
            {
                if (SpawnPositionOpen(_spawnPositions[i].position))
                {
                    float temp = Vector3.Distance(_spawnPositions[i].position, PlayerManager.Player.transform.position);
                    if (temp > distance)
                    {
                        distance = temp;
                        outTransform = _spawnPositions[i];
                    }
                }
            }
        }
        // unique random order to spawn positions
        else if (_spawnType == eSpawnType.Random)
        {
            // Shuffles the serialized array in place, picking each slot from the positions not yet
            // placed, so the order also carries over to later calls.
            for (int i = 0; i < _spawnPositions.Length; i++)
            {
                Transform temp = _spawnPositions[i];
                int rand = Random.Range(i, _spawnPositions.Length);
                _spawnPositions[i] = _spawnPositions[rand];
                _spawnPositions[rand] = temp;
            }

            // find the first unused spawn position
            for (int i = 0; i < _spawnPositions.Length; i++)
            {
                if (SpawnPositionOpen(_spawnPositions[i].position))
                {
                    outTransform = _spawnPositions[i];
                    break;
                }
            }
        }

        return outTransform;
    }

    private bool SpawnPositionOpen(Vector3 position)
    {
        // A position counts as occupied when the player or any tracked character is within this
        // distance of it.
        float radius = 0.6f;

        // make sure player not too close to spawn position
        if (Vector3.Distance(PlayerManager.Player.transform.position, position) < radius)
            return false;

        // make sure character doesn't spawn in a position where another character is standing
        for (int i = 0; i < _characters.Length; i++)
        {
            if (_characters[i])
            {
                if (Vector3.Distance(_characters[i].transform.position, position) < radius)
                    return false;
            }
        }

        return true;
    }

    private void AddCharacter(GameObject character)
    {
        for (int i = 0; i < _characters.Length; i++)
        {
            if (_characters[i] == null)
            {
                _characters[i] = character;
                break;
            }
        }
    }

    private int CharacterCount()
    {
        int count = 0;
        // Slots whose objects were destroyed test false and are not counted.
        for (int i = 0; i < _characters.Length; i++)
        {
            if (_characters[i])
            {
                count++;
            }
        }

        return count;
    }
}
